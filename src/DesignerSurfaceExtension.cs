/*
 * Exposes the model's self-tracking entity settings as one property on the designer surface and
 * keeps them in step with the model XML. The constructor reads every SteSettings child into a
 * SteSettings object that is handed this instance. HandlePropertyChanged writes that object back
 * inside a designer change scope, guarded by a mutex, either updating the existing element or
 * adding a new one. Dispose only releases the mutex.
 */
using System;
using System.Linq;
using System.Xml.Linq;
using System.Threading;
using Microsoft.Data.Entity.Design.Extensibility;
using System.ComponentModel;

namespace SelfTrackingEntityGenerator.EFExtension
{
    public class DesignerSurfaceExtension : IExtensionBase, IDisposable
    {

        #region Private Members

        private readonly PropertyExtensionContext _context;
        private readonly XElement _modelElement;
        private SteSettings _steSettings;
        /// <summary>
        /// True only while Parse runs; HandlePropertyChanged checks it so that calls made while the
        /// model is being read do not write straight back into it.
        /// </summary>
        private bool _loading;
        private readonly Mutex _mutex;
        private bool _disposed;
        #endregion
        public DesignerSurfaceExtension(XElement element, PropertyExtensionContext context)
        {
            _modelElement = element;
            _context = context;
            _steSettings = new SteSettings(this);
            // A Mutex belongs to the thread that acquires it and can be re-entered by that thread,
            // so a nested HandlePropertyChanged on the same thread does not block, while other
            // threads wait.
            _mutex = new Mutex();//maintains concurrency.
            Parse();
        }
        #region EF Designer Extension Category
        [Category(Constants.Category)]
        [DisplayName(Constants.Settings)]
        [Description("Provides project level set up for using self-tracking entities")]
        public SteSettings Settings
        {
            get
            {
                return _steSettings;
            }
            set
            {
                _steSettings = value;
                HandlePropertyChanged();
            }
        }
        #endregion
        protected void Parse()
        {
            _loading = true;
            foreach (var element in _modelElement.Elements(Constants.SteSettings))
            {
                _steSettings.ParseXElement(element);
            }
            _loading = false;
        }

        public void HandlePropertyChanged()
        {
            _mutex.WaitOne();
            try
            {
                if (_context != null && !_loading)
                {
                    using (var scope = _context.CreateChangeScope("STE Designer Surface Event"))
                    {
                        // Element returns the first matching child, so if several SteSettings
                        // elements exist only the first is updated, although Parse read them all.
                        if (_modelElement.Element(Constants.SteSettings) != null)
                        {
                            XElement element = _modelElement.Element(Constants.SteSettings);
                            _steSettings.UpdateXElement(element);
                        }
                        else
                        {
                            _modelElement.Add(_steSettings.ToXElement());
                        }
                        scope.Complete();
                    }
                }
            }
            finally
            {
                _mutex.ReleaseMutex();
            }
        }

        #region IDisposable 

        /// <summary>
        /// implement IDisposable
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Releases the mutex when called from Dispose.
        /// </summary>
        /// <param name="disposing">True when called from Dispose.</param>
        protected virtual void Dispose(bool disposing)
        {
            if (!_disposed)
            {
                if (disposing)
                {
                    _mutex.Dispose();
                }
                _disposed = true;
            }
        }
        #endregion
    }
}
