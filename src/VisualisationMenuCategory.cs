/*
 * Declares the menu category that CreateVisualisationMenuItem reports as its Category, with text
 * and description taken from resources.
 */
using System;
using _3S.CoDeSys.Core.Commands;
using _3S.CoDeSys.Core.Components;
using VisualisationGenerator.Properties;

namespace VisualisationGenerator
{
    /// <summary>
    /// The TypeGuid value equals CategoryGuid below, which menu items return as their Category, so
    /// the two must stay identical.
    /// </summary>
    [TypeGuid("{A6FD2A1D-A1C9-4AE2-B67F-09BEC4888062}")]
    public class VisualisationMenuCategory : ICommandCategory
    {
        /// <summary>
        /// The ID of the VisualisationMenu command.
        /// </summary>
        /// 
        internal static readonly Guid CategoryGuid = new Guid("{A6FD2A1D-A1C9-4AE2-B67F-09BEC4888062}");

        #region Properties

        /// <inheritdoc />
        public string Text
        {
            get { return Resources.MenuCategoryText; }
        }

        /// <inheritdoc />
        public string Description
        {
            get { return Resources.MenuCategoryDescription; }
        }

        #endregion
    }
}
