/*
 * Log levels from Verbose (one) to Suppress (seven), in rising numeric order.
 */
namespace com.adjust.sdk {
    public enum AdjustLogLevel {
        Verbose = 1,
        Debug,
        Info,
        Warn,
        Error,
        Assert,
        Suppress
    };
}
