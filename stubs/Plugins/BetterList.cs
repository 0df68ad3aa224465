// Stand-in for the NGUI UI plugin: BetterList, NGUI's growable list.
using System.Collections.Generic;

public class BetterList<T>
{
    private T[] mBuffer = new T[8];

    // Number of items in the list.
    public int size { get; private set; }

    public void Add(T item)
    {
        if (size == mBuffer.Length)
        {
            System.Array.Resize(ref mBuffer, mBuffer.Length * 2);
        }
        mBuffer[size++] = item;
    }

    public IEnumerator<T> GetEnumerator()
    {
        for (int i = 0; i < size; i++)
        {
            yield return mBuffer[i];
        }
    }
}
