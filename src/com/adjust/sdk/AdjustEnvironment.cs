/*
 * Two environments, Sandbox (zero) and Production (one), in declaration order.
 */
namespace com.adjust.sdk {
    public enum AdjustEnvironment {
        Sandbox,
        Production
    };
}
