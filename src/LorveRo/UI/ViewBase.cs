/*
 * A MonoBehaviour that holds a ViewModelBase model in a PropertyBindModel. When the model is
 * replaced, the bindings move from the old instance to the new one. Each Unity lifecycle callback
 * is passed on to the current model. Initialization is lazy, so the change handler is attached on
 * first use, whether that comes from Awake or from the Model property.
 */
using UnityEngine;

namespace LorveRo.UI
{
    public class ViewBase<T> : MonoBehaviour where T : ViewModelBase
    {
        private PropertyBindModel<T> propertyBindModel = new PropertyBindModel<T>();

        public PropertyBind<T> bind = new PropertyBind<T>();

        /// <summary>
        /// Guards against attaching OnModelChanged more than once.
        /// </summary>
        private bool IsInitialized;

        /// <summary>
        /// Reading or setting Model before Awake still hooks the change handler first.
        /// </summary>
        public T Model
        {
            get
            {
                if (!IsInitialized)
                {
                    OnInitialize();
                }
                return propertyBindModel.Value;
            }
            set
            {
                if (!IsInitialized)
                {
                    OnInitialize();
                }
                propertyBindModel.Value = value;
            }
        }

        /// <summary>
        /// An override must call the base method. Otherwise the handler is never attached and
        /// IsInitialized stays false.
        /// </summary>
        protected virtual void OnInitialize()
        {
            propertyBindModel.Notification += OnModelChanged;
            IsInitialized = true;
        }

        protected virtual void OnModelChanged(T oldValue, T newValue)
        {
            // The old model is unbound before the new one is bound, so the bindings are tied to
            // only the current model.
            bind.UnBind(oldValue);
            bind.Bind(newValue);
        }

        protected virtual void Awake()
        {
            if (!IsInitialized)
            {
                OnInitialize();
            }
            Model.Awake();
        }

        protected virtual void Start()
        {
            Model.Start();
        }

        protected virtual void Update()
        {
            Model.Update();
        }

        protected virtual void OnEnable()
        {
            Model.OnEnable();
        }

        protected virtual void OnDestroy()
        {
            Model.OnDestroy();
        }

        protected virtual void OnDisable()
        {
            Model.OnDisable();
        }
    }
}
