// Stand-in for the CODESYS host (not the real IDE): visualisation objects, the plain element they hold,
// the host's element creator interfaces, the scroll bar creator and the input actions with their factory.
// Nothing is drawn: an element keeps its name, position, the properties set on its creator and its
// input configuration, so they can be read back.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using _3S.CoDeSys.Core.Components;
using _3S.CoDeSys.Core.Objects;
using _3S.CoDeSys.VisualElem;
using _3S.CoDeSys.VisualElem.ElementCreation.Inputs;

namespace _3S.CoDeSys.VisualObject
{
    public interface IVisualObject : IObject
    {
        IList<IVisualElem> VisualElemList { get; }

        /// <summary>
        /// The declaration of the visualisation's interface.
        /// </summary>
        TextDocument Interface { get; }
    }

    public interface IVisualObject3 : IVisualObject
    {
        Guid UniqueId { get; }
    }

    public interface IVisualManagerObject : IObject
    {
    }

    public sealed class TextDocument
    {
        public string Text { get; set; } = string.Empty;
    }

    public sealed class VisualObject : IVisualObject3
    {
        public IMetaObject MetaObject { get; set; }

        public IList<IVisualElem> VisualElemList { get; } = new List<IVisualElem>();

        public TextDocument Interface { get; } = new TextDocument();

        public Guid UniqueId { get; } = Guid.NewGuid();
    }

    [TypeGuid("{C351E8A2-C063-47de-A429-EE0BED555955}")]
    public sealed class VisualObjectFactory : ObjectFactory<VisualObject>
    {
    }
}

namespace _3S.CoDeSys.VisualElem
{
    public enum VisuEnumHorizontalAlignment
    {
        left
    }

    public enum ImageVerticalOrientation
    {
        center
    }

    public enum ImageHorizontalOrientation
    {
        left,
        Right
    }

    public interface IVisualElem
    {
        Guid Identification { get; set; }

        Guid OwningObjectGuid { get; set; }

        IInputConfiguration InputConfiguration { get; }
    }

    public interface IVisualElem6 : IVisualElem
    {
        Guid Id { get; set; }
    }

    public interface IVisualElemCreator
    {
        IVisualElem CreateVisualElement(string name);
    }

    public interface IVisualElemCreator2 : IVisualElemCreator
    {
        void AddInputAction(IInputActionCreator actionCreator, string eventName);
    }

    public interface ITextfieldCreator
    {
        string Text { get; set; }

        string TextIndex { get; set; }

        string Textlist { get; set; }
    }

    public interface ITextfieldCreator2 : ITextfieldCreator, IVisualElemCreator2
    {
        string TextVariableExpression { get; set; }
    }

    public interface IAnimatedElementCreator
    {
        string InvisibleExpression { get; set; }

        string DeactivateInputsExpression { get; set; }
    }

    public interface IComboboxIntegerCreator
    {
        string Invisible { get; set; }

        string DeactivateInputs { get; set; }
    }

    public interface IInputAction
    {
    }

    public interface IInputEvent
    {
        string EventName { get; }

        IInputAction[] Actions { get; }
    }

    public interface IInputConfiguration
    {
        IInputEvent[] InputEvents { get; }
    }

    public interface IInputConfiguration2 : IInputConfiguration
    {
        void SetInputActions(IInputEvent inputEvent, IEnumerable<IInputAction> actions);
    }

    /// <summary>
    /// The actions an element runs, by the event that runs them.
    /// </summary>
    public sealed class InputConfiguration : IInputConfiguration2
    {
        private readonly List<InputEvent> events = new List<InputEvent>();

        public IInputEvent[] InputEvents => events.ToArray();

        public void AddInputAction(string eventName, IInputAction action)
        {
            var inputEvent = events.FirstOrDefault(existing => existing.EventName == eventName);
            if (inputEvent == null)
            {
                events.Add(inputEvent = new InputEvent(eventName));
            }

            inputEvent.Actions = inputEvent.Actions.Concat(new[] { action }).ToArray();
        }

        public void SetInputActions(IInputEvent inputEvent, IEnumerable<IInputAction> actions)
        {
            events.Single(existing => existing == inputEvent).Actions = actions.ToArray();
        }

        private sealed class InputEvent : IInputEvent
        {
            public InputEvent(string eventName)
            {
                EventName = eventName;
            }

            public string EventName { get; }

            public IInputAction[] Actions { get; set; } = new IInputAction[0];
        }
    }

    /// <summary>
    /// The one plain element that every creator makes.
    /// </summary>
    public sealed class VisualElement : IVisualElem6
    {
        public VisualElement(string name, Rectangle position, IDictionary<string, object> properties)
        {
            Name = name;
            Position = position;
            Properties = properties;
        }

        public string Name { get; }

        public Rectangle Position { get; }

        public IDictionary<string, object> Properties { get; }

        public Guid Identification { get; set; }

        public Guid OwningObjectGuid { get; set; }

        public Guid Id { get; set; }

        public InputConfiguration InputConfiguration { get; } = new InputConfiguration();

        IInputConfiguration IVisualElem.InputConfiguration => InputConfiguration;
    }

    public sealed class ScrollBarCreator : IVisualElemCreator
    {
        public Rectangle Position { get; set; }

        public int PageSize { get; set; }

        public string MinimumValue { get; set; }

        public string MaximumValue { get; set; }

        public string Value { get; set; }

        public IVisualElem CreateVisualElement(string name)
        {
            return new VisualElement(name, Position, new Dictionary<string, object>
            {
                { nameof(PageSize), PageSize },
                { nameof(MinimumValue), MinimumValue },
                { nameof(MaximumValue), MaximumValue },
                { nameof(Value), Value }
            });
        }
    }
}

namespace _3S.CoDeSys.VisualElem.ElementCreation.Inputs
{
    public interface IInputActionCreator
    {
        IInputAction CreateInputAction();
    }

    public interface ISTSnippetInputActionCreator : IInputActionCreator
    {
        string STSnippet { get; set; }
    }

    public interface IWriteVariableInputActionCreator : IInputActionCreator
    {
        bool UseTextoutputVariable { get; set; }

        string Variable { get; set; }

        string InputType { get; set; }

        string DialogTitle { get; set; }

        string MinimumValue { get; set; }

        string MaximumValue { get; set; }
    }

    public interface IInputActionCreatorFactory
    {
        /// <summary>
        /// The creator of the action type named, or null for a type the host does not know.
        /// </summary>
        IInputActionCreator CreateInstance(string actionType);
    }

    /// <summary>
    /// Runs a piece of structured text.
    /// </summary>
    public sealed class STSnippetInputAction : IInputAction
    {
        public STSnippetInputAction(string snippet)
        {
            STSnippet = snippet;
        }

        public string STSnippet { get; }
    }

    /// <summary>
    /// Opens the input dialog that writes a variable.
    /// </summary>
    public sealed class WriteVariableInputAction : IInputAction
    {
        public WriteVariableInputAction(IWriteVariableInputActionCreator creator)
        {
            UseTextoutputVariable = creator.UseTextoutputVariable;
            Variable = creator.Variable;
            InputType = creator.InputType;
            DialogTitle = creator.DialogTitle;
            MinimumValue = creator.MinimumValue;
            MaximumValue = creator.MaximumValue;
        }

        public bool UseTextoutputVariable { get; }

        public string Variable { get; }

        public string InputType { get; }

        public string DialogTitle { get; }

        public string MinimumValue { get; }

        public string MaximumValue { get; }
    }

    [TypeGuid("{410DFA50-F29E-4947-B9B8-362591EB4100}")]
    public sealed class InputActionCreatorFactory : IInputActionCreatorFactory
    {
        public IInputActionCreator CreateInstance(string actionType)
        {
            switch (actionType)
            {
                case "STSnippetInputAction":
                    return new STSnippetInputActionCreator();
                case "WriteVariableAction":
                    return new WriteVariableInputActionCreator();
                default:
                    return null;
            }
        }

        private sealed class STSnippetInputActionCreator : ISTSnippetInputActionCreator
        {
            public string STSnippet { get; set; }

            public IInputAction CreateInputAction()
            {
                return new STSnippetInputAction(STSnippet);
            }
        }

        private sealed class WriteVariableInputActionCreator : IWriteVariableInputActionCreator
        {
            public bool UseTextoutputVariable { get; set; }

            public string Variable { get; set; }

            public string InputType { get; set; }

            public string DialogTitle { get; set; }

            public string MinimumValue { get; set; }

            public string MaximumValue { get; set; }

            public IInputAction CreateInputAction()
            {
                return new WriteVariableInputAction(this);
            }
        }
    }
}
