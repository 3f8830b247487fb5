using CommonServiceLocator;
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.Linq;

namespace GalriTra.Shell
{
    /// <summary>
    /// The service locator over the MEF container: a part is found by its contract name when a key
    /// is given (any exported type matches for object), else by its type.
    /// </summary>
    public class MefServiceLocator : ServiceLocatorImplBase
    {
        private readonly CompositionContainer container;

        public MefServiceLocator(CompositionContainer container)
        {
            this.container = container;
        }

        protected override object DoGetInstance(Type serviceType, string key)
        {
            return container.GetExports(serviceType, null, key ?? AttributedModelServices.GetContractName(serviceType)).First().Value;
        }

        protected override IEnumerable<object> DoGetAllInstances(Type serviceType)
        {
            return container.GetExports(serviceType, null, AttributedModelServices.GetContractName(serviceType)).Select(export => export.Value);
        }
    }
}
