/*
 * Pairs a user ID with a nickname, both stored as given.
 */
using UnityEngine;

public class UserRated
{
    public string ID;
    public string nick;

    #region Constructor
    public UserRated(string ID, string Nick)
    {
        this.ID = ID;
        this.nick = Nick;
    }
    #endregion
}
