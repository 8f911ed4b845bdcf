// Stand-in for Visual Studio: the code model of a C# file (namespaces, classes, properties), from a
// plain reading of the file, as much as the designer file of a resource needs.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using EnvDTE;

namespace EntityDesignerHost
{
    /// <summary>
    /// Visual Studio parses the C# source, but this stub matches single lines with regular
    /// expressions. Only namespaces, classes and properties whose declarations begin on one line
    /// are found, and a later namespace line replaces the current one instead of nesting inside it.
    /// </summary>
    public class VsFileCodeModel : Automation
    {
        private static readonly Regex NamespaceLine = new Regex(@"^\s*namespace\s+([\w\.]+)");
        private static readonly Regex ClassLine = new Regex(@"^\s*(?:(?:public|internal|private|protected|static|partial|sealed|abstract)\s+)*class\s+(\w+)");
        /// <summary>
        /// A property whose opening brace is on a later line, or that has an expression body, is
        /// not found here.
        /// </summary>
        private static readonly Regex PropertyLine = new Regex(@"^\s*(?:public|internal|private|protected)\s+(?:static\s+)?([\w\.:<>]+)\s+(\w+)\s*\{");

        private readonly List<VsCodeElement> _elements = new List<VsCodeElement>();

        public VsFileCodeModel(string path)
        {
            VsCodeElement currentNamespace = null;
            VsCodeElement currentClass = null;
            foreach (string line in File.ReadAllLines(path))
            {
                Match match;
                if ((match = NamespaceLine.Match(line)).Success)
                {
                    currentNamespace = new VsCodeElement(vsCMElement.vsCMElementNamespace, match.Groups[1].Value, match.Groups[1].Value, null);
                    _elements.Add(currentNamespace);
                }
                else if ((match = ClassLine.Match(line)).Success)
                {
                    string name = match.Groups[1].Value;
                    currentClass = new VsCodeElement(vsCMElement.vsCMElementClass, name, currentNamespace == null ? name : currentNamespace.FullName + "." + name, null);
                    (currentNamespace == null ? _elements : currentNamespace.ChildList).Add(currentClass);
                }
                else if ((match = PropertyLine.Match(line)).Success && currentClass != null)
                {
                    string name = match.Groups[2].Value;
                    currentClass.ChildList.Add(new VsCodeElement(vsCMElement.vsCMElementProperty, name, currentClass.FullName + "." + name,
                                                                 match.Groups[1].Value.Replace("global::", string.Empty)));
                }
            }
        }

        protected override Type[] Interfaces
        {
            get { return new[] { typeof(FileCodeModel) }; }
        }

        public CodeElements CodeElements
        {
            get { return new VsList(_elements.Select(n => (object)n.As<CodeElement>()), typeof(CodeElements)).As<CodeElements>(); }
        }
    }

    public class VsCodeElement : Automation
    {
        public readonly List<VsCodeElement> ChildList = new List<VsCodeElement>();
        private readonly string _type;

        public VsCodeElement(vsCMElement kind, string name, string fullName, string type)
        {
            Kind = kind;
            Name = name;
            FullName = fullName;
            _type = type;
        }

        protected override Type[] Interfaces
        {
            // Class and namespace elements stand only behind CodeElement here, so a cast to
            // CodeClass or CodeNamespace fails, unlike in Visual Studio.
            get { return Kind == vsCMElement.vsCMElementProperty ? new[] { typeof(CodeElement), typeof(CodeProperty) } : new[] { typeof(CodeElement) }; }
        }

        public vsCMElement Kind { get; private set; }

        public string Name { get; private set; }

        public string FullName { get; private set; }

        public CodeElements Children
        {
            get { return new VsList(ChildList.Select(n => (object)n.As<CodeElement>()), typeof(CodeElements)).As<CodeElements>(); }
        }

        public CodeTypeRef Type
        {
            get { return new VsCodeTypeRef(_type).As<CodeTypeRef>(); }
        }
    }

    public class VsCodeTypeRef : Automation
    {
        public VsCodeTypeRef(string asString)
        {
            AsString = asString;
        }

        protected override Type[] Interfaces
        {
            get { return new[] { typeof(CodeTypeRef) }; }
        }

        public string AsString { get; private set; }
    }
}
