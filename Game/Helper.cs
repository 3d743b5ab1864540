using UnityEngine;

public static class Helper
{
    /// <summary>
    /// Steps the index by one and wraps around, so with 3 items it goes 2 to 0 going right and 0 to
    /// 2 going left. The count must be positive.
    /// </summary>
    public static int SwitchIndex(bool left, int index, int count)
    {
        int newIndex = (index + (left ? -1 : 1)) % count;
        if (newIndex < 0) newIndex = count - 1;
        
        return newIndex;
    }
}
