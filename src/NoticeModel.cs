/*
 * Holds the one notice currently shown; the property stores any value, including null, and raises
 * no event.
 */
using UnityEngine;

public class NoticeModel : ModelBase {

    private Notice _currentNotice;
    public Notice currentNotice
    {
        get
        {
            return this._currentNotice;
        }

        set
        {
            _currentNotice = value;
        }
    }
}
