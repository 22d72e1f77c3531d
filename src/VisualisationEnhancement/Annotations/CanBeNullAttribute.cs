using System;

namespace VisualisationEnhancement.Annotations
{
    /// <summary>
    /// Marks a value that may be null, so callers check it.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method | AttributeTargets.Property | AttributeTargets.Field | AttributeTargets.Parameter | AttributeTargets.ReturnValue)]
    public sealed class CanBeNullAttribute : Attribute
    {
    }
}
