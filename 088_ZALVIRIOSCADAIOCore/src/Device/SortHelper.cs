/*
 * Sorts lists in place with a recursive quicksort that takes the middle element as pivot and moves
 * two indices toward each other. The IOAddress overload orders by RegNo, parsed as an int at every
 * comparison, and logs any exception at debug level instead of throwing. The int overload returns
 * the list it sorted.
 */
using ZALVIRIO.SCADA.Common.Log;
using ZALVIRIO.SCADA.IOCore.Tag;
using System;
using System.Collections.Generic;

namespace ZALVIRIO.SCADA.IOCore.Device
{
    public class SortHelper
    {
        /// <summary>
        /// 快排排序，用来排序IOAddress
        /// </summary>
        /// <param name="ioAddresses"></param>
        public static void QuickSort(IList<IOAddress> ioAddresses)
        {
            QuickSort(ioAddresses, 0, ioAddresses.Count - 1);
        }

        public static void QuickSort(IList<IOAddress> ioAddresses, int left, int right)
        {
            try
            {
                if (left >= right)
                    return;//左边界大于等于右边界递归完毕
                int i = left;
                int j = right;
                int index = (left + right) / 2;
                // RegNo must parse as an integer; a value such as "12A" throws FormatException,
                // which the catch logs, ending the sort at that point.
                int middle = int.Parse(ioAddresses[index].RegNo);
                while (i <= j)
                {
                    while (int.Parse(ioAddresses[i].RegNo).CompareTo(middle) < 0)
                        i++;                    //依次向右找到比基准值小的值
                    while (middle.CompareTo(int.Parse(ioAddresses[j].RegNo)) < 0)
                        j--;                  //依次向左找到比基准值大的值
                    if (i <= j)
                    {
                        // Elements equal to the pivot are swapped as well, which keeps i and j
                        // moving when many RegNo values match.
                        Swap(ioAddresses, i, j);          //交换位置
                        i++;                   //记得相互靠近
                        j--;
                    }
                }
                if (left < j)
                    QuickSort(ioAddresses, left, j);     //依次从左往右开始递归比基准值小的值
                if (i < right)
                    QuickSort(ioAddresses, i, right);    //依次从右往左开始进行递归比基准值大的值
            }
            catch (Exception ex)
            {
                Logger.Debug($"SortHelper.QuickSort( ), Message: {ex.Message}, StackTrace: {ex.StackTrace}.");
            }
        }

        public static IList<int> QuickSort(IList<int> list, int left, int right)
        {

            if (left > right)//左边界大于等于右边界递归完毕
                return list;

            // A right of 0 is taken to mean the end of the list, so QuickSort(list, 0, 0) sorts
            // the whole list. The recursive calls never pass 0, because they recurse only when
            // right is above left.
            right = right == 0 ? list.Count - 1 : right;
            int i = left;
            int j = right;
            int index = (left + right) / 2;
            int middle = list[index];
            while (i <= j)
            {
                while (list[i].CompareTo(middle) < 0) i++; //依次向右找到比基准值小的值
                while (middle.CompareTo(list[j]) < 0) j--;//依次向左找到比基准值大的值
                if (i <= j)
                {
                    // Swaps in one expression: with list[i]=3 and list[j]=8, the left operand
                    // reads 3, the inner assignment sets list[i] to 8 and is multiplied by 0, so
                    // list[j] receives 3.
                    list[j] = list[i] + (list[i] = list[j]) * 0;
                    i++; j--;//交换的同时i,j 也跟基准值相互靠近
                }
            }
            if (left < j)
                QuickSort(list, left, j);//依次从左往右开始递归比基准值小的值
            if (i < right)
                QuickSort(list, i, right);//依次从右往左开始进行递归比基准值大的值
            return list;
        }

        /// <summary>
        /// 交换函数,交换集合中两个下标所指的值
        /// </summary>
        /// <param name="ioAddresses"></param>
        /// <param name="i"></param>
        /// <param name="j"></param>
        private static void Swap(IList<IOAddress> ioAddresses, int i, int j)
        {
            IOAddress value = ioAddresses[i];
            ioAddresses[i] = ioAddresses[j];
            ioAddresses[j] = value;
        }
    }
}
