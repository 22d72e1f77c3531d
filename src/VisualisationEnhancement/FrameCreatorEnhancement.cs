using System;
using System.Collections.Generic;

namespace VisualisationEnhancement
{
    /// <summary>
    /// Creates frames that show other visualisations, with the parameters handed to them.
    /// </summary>
    public class FrameCreatorEnhancement : ElementCreatorEnhancement
    {
        public string InvisibleExpression { get => this.Get<string>(); set => this.Set(value); }

        public string AbsoluteMovementX { get => this.Get<string>(); set => this.Set(value); }

        public string AbsoluteMovementY { get => this.Get<string>(); set => this.Set(value); }

        /// <summary>
        /// Sets the visualisations the frame shows, from the application's visualisations.
        /// </summary>
        public void SetContainedVisualizations(string[] visualisationNames, int projectHandle, Guid applicationGuid)
        {
            this.Set(visualisationNames, "ContainedVisualizations");
            this.Set(applicationGuid, "ApplicationGuid");
        }

        /// <summary>
        /// Hands a value to a parameter of a contained visualisation, kept as "visualisation.parameter".
        /// </summary>
        public void SetVisualizationParameter(string visualisationName, string parameterName, string value)
        {
            var parameters = this.Get<Dictionary<string, string>>("VisualizationParameters") ?? new Dictionary<string, string>();
            parameters[visualisationName + "." + parameterName] = value;
            this.Set(parameters, "VisualizationParameters");
        }
    }
}
