// Stand-in for Visual Studio: puts the plain classes of this folder behind Visual Studio's
// automation interfaces (EnvDTE, VSLangProj, IVsSolution).
using System;
using System.Linq;
using System.Reflection;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;

namespace EntityDesignerHost
{
    /// <summary>
    /// Forwards each call on an interface to the member of the same name on a plain object; any
    /// other member throws NotImplementedException.
    /// </summary>
    public class ComProxy : RealProxy, IRemotingTypeInfo
    {
        private readonly object _target;
        private readonly Type[] _interfaces;

        private ComProxy(object target, Type[] interfaces)
            : base(interfaces[0])
        {
            _target = target;
            _interfaces = interfaces;
        }

        public static object Create(object target, Type[] interfaces)
        {
            return new ComProxy(target, interfaces).GetTransparentProxy();
        }

        public string TypeName
        {
            get { return _interfaces[0].FullName; }
            set { }
        }

        public bool CanCastTo(Type fromType, object o)
        {
            return fromType == typeof(object) || _interfaces.Any(fromType.IsAssignableFrom);
        }

        public override IMessage Invoke(IMessage msg)
        {
            var call = (IMethodCallMessage)msg;
            object[] args = call.Args;
            MethodInfo method = _target.GetType().GetMethods()
                                       .FirstOrDefault(m => m.Name == call.MethodName && m.GetParameters().Length == args.Length);
            FieldInfo field = _target.GetType().GetField(call.MethodName.Replace("get_", string.Empty));
            if (method == null && field != null && call.MethodName.StartsWith("get_"))
            {
                return new ReturnMessage(field.GetValue(_target), null, 0, call.LogicalCallContext, call);
            }
            if (method == null)
            {
                return new ReturnMessage(new NotImplementedException(call.MethodBase.DeclaringType.Name + "." + call.MethodName), call);
            }
            try
            {
                object result = method.Invoke(_target, args);
                return new ReturnMessage(result, args, args.Length, call.LogicalCallContext, call);
            }
            catch (TargetInvocationException ex)
            {
                return new ReturnMessage(ex.InnerException, call);
            }
        }
    }

    /// <summary>
    /// A plain object that stands behind interfaces; it keeps one proxy, so the same object is the
    /// same reference every time.
    /// </summary>
    public abstract class Automation
    {
        private object _proxy;

        protected abstract Type[] Interfaces { get; }

        public T As<T>()
        {
            if (_proxy == null)
            {
                _proxy = ComProxy.Create(this, Interfaces);
            }
            return (T)_proxy;
        }
    }
}
