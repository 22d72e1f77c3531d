/*
 * Checks the generator's helper rules directly, without running the command: how IEC type names
 * are classified, which prefix a type gets, where a friendly name comes from, and which installed
 * library version is picked. The last test installs two library versions into the engine's
 * repository and asks the helper for the newest one by name.
 */
using System;
using System.Collections.Generic;
using _3S.CoDeSys.Core;
using _3S.CoDeSys.Core.LanguageModel;
using _3S.CoDeSys.LibManObject;
using CodesysHook;
using EPLCPluginCommon;
using Xunit;

namespace VisualisationGenerator.Tests
{
    public class RuleTests
    {
        [Fact]
        public void IecTypesSortIntoNumericAndFloatingPointIgnoringCase()
        {
            // Type names match in any case, and the bit string and time types, WORD and TIME, are
            // not counted as numeric.
            Assert.True(IECValidationHelper.IsIECNumericType("udint"));
            Assert.True(IECValidationHelper.IsIECNumericType("LREAL"));
            Assert.False(IECValidationHelper.IsIECNumericType("BOOL"));
            Assert.False(IECValidationHelper.IsIECNumericType("WORD"));
            Assert.False(IECValidationHelper.IsIECNumericType("TIME"));
            Assert.True(IECValidationHelper.IsIECFloatingPointType("real"));
            Assert.False(IECValidationHelper.IsIECFloatingPointType("DINT"));
        }

        [Fact]
        public void HungarianPrefixIgnoresCaseAndFallsBackToUi()
        {
            Assert.Equal("ws", CreateVisuAssistant.GetHungarianPrefix("wstring"));
            // A type without its own prefix falls back to "ui".
            Assert.Equal("ui", CreateVisuAssistant.GetHungarianPrefix("RAMP_ITEM"));
        }

        [Fact]
        public void FriendlyNameTakesUiLanguageThenDefaultThenOrgName()
        {
            var both = new Signature("RAMP_ITEM", new Dictionary<string, string> { { "E_SPP.name.en", "Ramp" }, { "E_SPP.name.default", "Rampe" } });
            var defaultOnly = new Signature("RAMP_ITEM", new Dictionary<string, string> { { "E_SPP.name.default", "Rampe" } });

            // When both keys are present the "en" entry wins; with only the default key, that one
            // is used; with neither, the signature's own name is returned.
            Assert.Equal("Ramp", CreateVisuAssistant.FetchFriendlyNameFromSignature(both));
            Assert.Equal("Rampe", CreateVisuAssistant.FetchFriendlyNameFromSignature(defaultOnly));
            Assert.Equal("RAMP_ITEM", CreateVisuAssistant.FetchFriendlyNameFromSignature(new Signature("RAMP_ITEM")));
            // A null signature gives an empty string rather than an exception.
            Assert.Equal(string.Empty, CreateVisuAssistant.FetchFriendlyNameFromSignature(null));
        }

        [Fact]
        public void NewestInstalledLibraryIsChosenByVersionNotByText()
        {
            var repository = SystemInstances.Engine.LibraryRepository;
            repository.Install(new InstalledLibrary("Versioned Test Library", new Version(1, 9, 0, 0), "Example", null));
            // As text "1.9" sorts after "1.10", but as a Version the minor part 10 is greater than
            // 9, so 1.10 must win.
            repository.Install(new InstalledLibrary("Versioned Test Library", new Version(1, 10, 0, 0), "Example", null));

            // The result has the form "name, version (company)".
            Assert.Equal("Versioned Test Library, 1.10.0.0 (Example)", AuxiliaryMethods.GetMostRecentLibraryName("Versioned Test Library", new CodesysHookImplementation()));
        }
    }
}
