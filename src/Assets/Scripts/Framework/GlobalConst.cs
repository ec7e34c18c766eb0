// Plain numbers the windows name: the first index of an array, zero and one, a dialog's button
// counts.
public class GlobalConst
{
    public const int ARRAY_FIRST_INDEX = 0;
    public const int ZERO_VALUE = 0;
    public const int ONE_VALUE = 1;
    public const int NUM_1 = 1;
    public const int NUM_2 = 2;
}
