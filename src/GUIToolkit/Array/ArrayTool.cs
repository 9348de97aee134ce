namespace GUIToolkit.Array
{
    public static class ArrayTool
    {
        /// <summary>
        /// Shuffles the array in place (Fisher-Yates) with UnityEngine.Random.
        /// </summary>
        public static void Shuffle<T>(T[] array)
        {
            for (int i = array.Length - 1; i > 0; i--)
            {
                int j = UnityEngine.Random.Range(0, i + 1);
                T tmp = array[i];
                array[i] = array[j];
                array[j] = tmp;
            }
        }
    }
}
