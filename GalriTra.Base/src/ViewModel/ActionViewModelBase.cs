namespace GalriTra.Base.ViewModel
{
    /// <summary>
    /// A view model whose view tells it when it is loaded, unloaded and closed.
    /// </summary>
    public class ActionViewModelBase : ViewModelBase
    {
        /// <summary>
        /// The view has been loaded.
        /// </summary>
        public virtual void OnLoad()
        {
        }

        /// <summary>
        /// The view has been unloaded; it may be loaded again.
        /// </summary>
        public virtual void Unload()
        {
        }

        /// <summary>
        /// The view is closed for good.
        /// </summary>
        public virtual void OnClose()
        {
        }
    }
}
