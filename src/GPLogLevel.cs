/// <summary>
/// Log levels rising from VERBOSE 0 to ERROR 3, so a higher value is more severe.
/// </summary>
public enum GPLogLevel {
    VERBOSE = 0,
    INFO = 1,
    WARNING = 2,
    ERROR = 3
}
