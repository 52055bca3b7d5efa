using System.CodeDom.Compiler;

/// <summary>
/// Build information about this assembly.
/// </summary>
[GeneratedCode("Nerdbank.GitVersioning.Tasks", "3.5.109.64445")]
[System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
internal static class ThisAssembly
{
    /// <summary>
    /// The version of the assembly and in the form "major.minor.build.revision".
    /// </summary>
    internal const string AssemblyVersion = "1.0.0.0";

    /// <summary>
    /// The file version of the assembly in the form "major.minor.build.revision".
    /// </summary>
    internal const string AssemblyFileVersion = "1.0.10.19972";

    /// <summary>
    /// The informational version of the assembly, including git SHA1 and -pre suffix.
    /// </summary>
    internal const string AssemblyInformationalVersion = "1.0.10+4e04a73453";

    /// <summary>
    /// The Debug/Release configuration for this build.
    /// </summary>
    internal const string AssemblyConfiguration = "Release";

    /// <summary>
    /// The title of the assembly.
    /// </summary>
    internal const string AssemblyTitle = "Resto.Front.Api.TorlaTro";

    /// <summary>
    /// The name of the assembly.
    /// </summary>
    internal const string AssemblyName = "Resto.Front.Api.TorlaTro";

    /// <summary>
    /// The root namespace of this project.
    /// </summary>
    internal const string RootNamespace = "Resto.Front.Api.TorlaTro";

    /// <summary>
    /// The commit ID for this build.
    /// May be null if the source is not committed at the time of the build.
    /// </summary>
    internal const string GitCommitId = "4e04a73453dde782bb54c6be89fb48dcb482bfe0";

    /// <summary>
    /// The commit date for this build.
    /// </summary>
    internal static readonly System.DateTime GitCommitDate = new System.DateTime(639266560580000000L, System.DateTimeKind.Utc);

    /// <summary>
    /// True if this build was produced by a release branch.
    /// </summary>
    internal const bool IsPrerelease = false;

    /// <summary>
    /// True if this build was produced by a build that has public release settings.
    /// </summary>
    internal const bool IsPublicRelease = true;
}
