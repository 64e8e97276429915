/*
 * Static generic helpers for plain arrays: grow by one, remove an element without keeping order,
 * swap, copy, concatenate and slice. Remove edits the array in place and relies on the caller's
 * live count staying in step.
 */
using System;

public static class ArrayLib {
    public static void AddExtraElement<E>(ref E[] array, E element) {
        E[] originalArray = array;
        // The ref parameter lets the caller's variable point to this new array, one slot longer.
        array = new E[array.Length + 1];
        for (int i = 0; i < originalArray.Length; i++)
            array[i] = originalArray[i];
        array[array.Length - 1] = element;
    }
    /// <summary>
    /// Example: with counter 5 and a match at index 1, counter becomes 4 and array[1] takes
    /// array[4]. Order is lost, and a stale copy stays at index 4.
    /// </summary>
    public static void Remove<E>(E[] array, ref int counter, E element) where E : IComparable<E> {
        for (int i = array.Length - 1; i >= 0; i--) {
            //Remove required element
            if (array[i].CompareTo(element) == 0) {
                //Reduce counter
                counter--;
                //Switch with the last element
                array[i] = array[counter];
                //Pop the collection pair
                return;
            }
        }
        //No collection found
    }
    public static void Switch<E>(ref E itemA, ref E itemB) {
        E s = itemA;
        itemA = itemB;
        itemB = s;
    }
    public static E[] Copy<E>(E[] array2) {
        E[] result = new E[array2.Length];
        for (int i = 0; i < array2.Length; i++) {
            result[i] = array2[i];
        }
        return result;
    }
    public static E[] Merge<E>(E[] array1, E[] array2) {
        E[] result = new E[array1.Length + array2.Length];
        int counter = 0;
        //Add array 1
        for (int i = 0; i < array1.Length; i++) {
            result[counter++] = array1[i];
        }
        //Add array 2
        for (int i = 0; i < array2.Length; i++) {
            // Because counter carries on from the first loop, array2 starts at index
            // array1.Length.
            result[counter++] = array2[i];
        }
        return result;
    }
    public static E[] Extract<E>(E[] array, int fromPos, int extractLength) {
        E[] result = new E[extractLength];
        for (int i = 0; i < extractLength; i++) {
            // Reading past the source array's end throws IndexOutOfRangeException.
            result[i] = array[fromPos + i];
        }
        return result;
    }
}
