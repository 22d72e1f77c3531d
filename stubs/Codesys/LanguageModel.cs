// Stand-in for the CODESYS host (not the real IDE): the signatures a library's pre-compile context holds,
// with their attributes, the interfaces they implement and their local variables.
using System.Collections.Generic;

namespace _3S.CoDeSys.Core.LanguageModel
{
    public interface ISignature
    {
        string Name { get; }

        string OrgName { get; }

        /// <summary>
        /// The value of the attribute, or null where the signature does not carry it.
        /// </summary>
        string GetAttributeValue(string attributeName);

        IVariable[] Locals { get; }
    }

    public interface ISignature2 : ISignature
    {
        string[] InterfaceExpressions { get; }
    }

    public interface IVariable
    {
        string OrgName { get; }
    }

    public interface IPreCompileContext
    {
        ISignature[] AllSignatures { get; }

        string Namespace { get; }
    }

    public sealed class Variable : IVariable
    {
        public Variable(string orgName)
        {
            OrgName = orgName;
        }

        public string OrgName { get; }
    }

    /// <summary>
    /// A POU, function block or data type as declared.
    /// </summary>
    public sealed class Signature : ISignature2
    {
        public Signature(string orgName, IDictionary<string, string> attributes = null, string[] interfaceExpressions = null, params string[] locals)
        {
            OrgName = orgName;
            Attributes = attributes ?? new Dictionary<string, string>();
            InterfaceExpressions = interfaceExpressions ?? new string[0];
            Locals = System.Array.ConvertAll(locals, local => (IVariable)new Variable(local));
        }

        public string Name => OrgName;

        public string OrgName { get; }

        public IDictionary<string, string> Attributes { get; }

        public string[] InterfaceExpressions { get; }

        public IVariable[] Locals { get; }

        public string GetAttributeValue(string attributeName)
        {
            return Attributes.TryGetValue(attributeName, out var value) ? value : null;
        }
    }

    public sealed class PreCompileContext : IPreCompileContext
    {
        public PreCompileContext(string libraryNamespace, params ISignature[] signatures)
        {
            Namespace = libraryNamespace;
            AllSignatures = signatures;
        }

        public ISignature[] AllSignatures { get; }

        public string Namespace { get; }
    }
}
