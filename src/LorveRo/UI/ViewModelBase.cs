namespace LorveRo.UI
{
    /// <summary>
    /// Base of the view models. ViewBase forwards its Unity lifecycle calls to these methods.
    /// </summary>
    public class ViewModelBase
    {
        /// <summary>
        /// The view model of the screen that holds this one, set by the parent view.
        /// </summary>
        public ViewModelBase ParentViewModel { get; set; }

        public virtual void Awake() { }

        public virtual void Start() { }

        public virtual void Update() { }

        public virtual void OnEnable() { }

        public virtual void OnDisable() { }

        public virtual void OnDestroy() { }
    }
}
