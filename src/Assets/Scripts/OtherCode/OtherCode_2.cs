/*
 * Wraps an int array whose length the constructor sets. Init fills it with 4, Test3 decrements
 * each slot, and Test2 joins the values with "@@@" after each.
 */
using UnityEngine;

public class OtherCode_2{
    private string xignzhuang;
    private int[] hang;

    public OtherCode_2(int lenth)
    {
        hang = new int[lenth];
    }

    public void Test1()
    {
        hang[1] = 123;
    }

    public void Test2()
    {
        string b = string.Empty;
        for (int i = 0; i < hang.Length; i++)
        {
            // For length 3 after Init, b ends as "4@@@4@@@4@@@".
            b += hang[i] + "@@@";
        }
    }

    public void Test3()
    {
        for (int i = 0; i < hang.Length; i++)
        {
            hang[i] --;
        }
    }

    public void Init()
    {
        for (int i = 0; i < hang.Length; i++)
        {
            hang[i] = 4;
        }
    }

}
