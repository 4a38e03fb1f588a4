/*
 * Provides two static helpers: the screen size in NGUI virtual units, taken from the first UIRoot
 * found, and an in-place integer quicksort.
 */
using UnityEngine;
using System.Security.Cryptography;

class ScreenSize
{
    public int height;
    public int width;
}

class Utils
{
    /// <summary>
    /// 获取ngui的屏幕尺寸
    /// </summary>
    public static ScreenSize NGUIScreenSize()
    {
        UIRoot root = GameObject.FindObjectOfType<UIRoot>();
        if (root != null)
        {
            ScreenSize ssize = new ScreenSize();
            // Height is scaled to the root's activeHeight. For example, a 1920×1080 screen with
            // activeHeight 720 gives ratio 0.667 and a size of 1280×720.
            float ratio =  1.0f*root.activeHeight / Screen.height;
            ssize.height = Mathf.CeilToInt(Screen.height * ratio);
            ssize.width = Mathf.CeilToInt(Screen.width * ratio);
            return ssize;
        }
        // Returns null when the scene has no UIRoot.
        return null;
    }

    /// <summary>
    /// Sorts numbers[left..right] inclusive in place around the value at the midpoint, swapping
    /// pairs from both ends inward, and returns the same array.
    /// </summary>
    public static int[] QuickSort(int[] numbers, int left, int right)
    {
        if (left < right)
        {

            int middle = numbers[(left + right) / 2];
            int i = left - 1;
            int j = right + 1;

            while (true)
            {
                while (numbers[++i] < middle && i < right) ;
                while (numbers[--j] > middle && j > 0) ;
                // Once the indices meet or cross, the range is split and each side is sorted
                // recursively.
                if (i >= j)
                    break;
                Swap(numbers, i, j);
            }

            QuickSort(numbers, left, i - 1);
            QuickSort(numbers, j + 1, right);
        }
        return numbers;
    }
    
    private  static void Swap(int[] numbers, int i, int j)
    {
        int number = numbers[i];
        numbers[i] = numbers[j];
        numbers[j] = number;
    }
   
}
