using System.Reflection;
using System.Runtime.CompilerServices;
using Serilog;

namespace weldeDor.FuncLib;

/// <summary>
/// Adds the caller's context to a Serilog logger.
/// </summary>
public static class SinkExtensions
{
    /// <summary>
    /// Returns a logger whose events carry the calling method, its file and line, the user and the
    /// component.
    /// </summary>
    /// <param name="logger">Logger to enrich</param>
    /// <param name="methodHandle">Handle of the calling method, from MethodBase.GetCurrentMethod()</param>
    /// <example>
    /// _flibProvider.Log.Here(MethodBase.GetCurrentMethod().MethodHandle).Error(ex, ex.Message);
    /// </example>
    public static ILogger Here(this ILogger logger, RuntimeMethodHandle methodHandle,
                               [CallerMemberName] string memberName = "",
                               [CallerFilePath] string sourceFilePath = "",
                               [CallerLineNumber] int sourceLineNumber = 0)
    {
        MethodBase methodBase = MethodBase.GetMethodFromHandle(methodHandle);

        return logger
               .ForContext(FlibConstants.SinkExtensionsRuntimeMethodHandle, $"{methodBase?.DeclaringType}.{methodBase?.Name}")
               .ForContext(FlibConstants.SinkExtensionsMemberName, memberName)
               .ForContext(FlibConstants.SinkExtensionsFilePath, sourceFilePath)
               .ForContext(FlibConstants.SinkExtensionsLineNumber, sourceLineNumber)
               .ForContext(FlibConstants.SinkExtensionsUserName, FlibHelper.GetCurrentUser())
               .ForContext(FlibConstants.SinkExtensionsComponent, FlibLogging.Component);
    }
}
