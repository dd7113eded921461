/*
 * Defines six numbered outcome codes starting at one, so a default zero value matches no named
 * member.
 */
namespace AppLimit.NetSparkle
{
    public enum ForcedUpdateResult
    {
        connectionProblem               = 1,
        noNewVersion                    = 2,
        newVersionDetected              = 3,
        newVersionDetected_InternalCancel = 4,
        newVersionDetected_PerformedSilentMode  = 5,
        unkonownProblem                 = 6 
    }
}
