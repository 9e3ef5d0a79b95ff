/*
 * Builds a user record with one nickname, zero XP, null Currency and Statistics, and a CountID
 * made by prefixing RegCount to the number.
 */
using UnityEngine;
public class MyUser
{
	public string[] NickNames;
	public object Currency;
	public object Statistics;
    public string CountID;
    public int XP;
    public static string RegCount = "RegCount_";
    public MyUser(string nickName, int countID)
    {
        NickNames = new string[1];
        NickNames[0] = nickName;
        XP = 0;
        // For countID 42 this gives "RegCount_42".
        CountID = RegCount + countID;


        Currency = null;
        Statistics = null;
    }
}
