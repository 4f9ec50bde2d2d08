/// <summary>
/// Names Unity layer indices: slots 0 to 7 are built-in, and 8 is TouchAware.
/// </summary>
public enum Layers
{
    BUILT_IN_0 = 0,
    BUILT_IN_1 = 1,
    BUILT_IN_2 = 2,
    BUILT_IN_3 = 3,
    BUILT_IN_4 = 4,
    BUILT_IN_5 = 5,
    BUILT_IN_6 = 6,
    BUILT_IN_7 = 7,
    TouchAware = 8
}
