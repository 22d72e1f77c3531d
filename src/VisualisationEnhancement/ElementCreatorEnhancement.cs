using System.Collections.Generic;
using System.Drawing;
using System.Runtime.CompilerServices;
using _3S.CoDeSys.VisualElem;
using _3S.CoDeSys.VisualElem.ElementCreation.Inputs;

namespace VisualisationEnhancement
{
    /// <summary>
    /// Keeps every property set on an element creator, by name, and the input actions added to it,
    /// and hands both to the element it creates.
    /// </summary>
    public abstract class ElementCreatorEnhancement : IVisualElemCreator2
    {
        private readonly Dictionary<string, object> properties = new Dictionary<string, object>();
        private readonly List<KeyValuePair<string, IInputAction>> inputActions = new List<KeyValuePair<string, IInputAction>>();

        /// <summary>
        /// Gets or sets the element's bounds in pixels.
        /// </summary>
        public Rectangle Position
        {
            get { return this.Get<Rectangle>(); }
            set { this.Set(value); }
        }

        /// <inheritdoc />
        public void AddInputAction(IInputActionCreator actionCreator, string eventName)
        {
            this.inputActions.Add(new KeyValuePair<string, IInputAction>(eventName, actionCreator.CreateInputAction()));
        }

        /// <inheritdoc />
        public IVisualElem CreateVisualElement(string name)
        {
            var element = new VisualElement(name, this.Position, new Dictionary<string, object>(this.properties));
            foreach (var action in this.inputActions)
            {
                element.InputConfiguration.AddInputAction(action.Key, action.Value);
            }

            return element;
        }

        /// <summary>
        /// Gets a property as set, or its default while unset.
        /// </summary>
        protected T Get<T>([CallerMemberName] string propertyName = null)
        {
            return this.properties.TryGetValue(propertyName, out var value) ? (T)value : default(T);
        }

        /// <summary>
        /// Sets a property under its name.
        /// </summary>
        protected void Set(object value, [CallerMemberName] string propertyName = null)
        {
            this.properties[propertyName] = value;
        }
    }
}
