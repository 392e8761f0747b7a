/*
 * Splits an integer into decimal digits keyed by position from the least significant digit, e.g.
 * 305 gives {0:5, 1:0, 2:3} with bits 3.
 */
using System.Collections.Generic;

public class Number
{
    public int integer;
    //金额的字典
    public Dictionary<int, int> digits;
    //金额的位数
    public int bits;

    public void Init(int num)
    {
        digits = new Dictionary<int, int>();
        this.integer = num;
        ToDigits(integer);
    }

    /// <summary>
    /// Relies on the new dictionary created by Init, since Add throws on a key that is already
    /// present.
    /// </summary>
    public void ToDigits(int integer)
    {
        var str = integer.ToString();
        bits = str.Length;
        for (var i = 0; i < bits; i++) {
			digits.Add(i, str[bits - i - 1] - '0');
        }
    }
}    
