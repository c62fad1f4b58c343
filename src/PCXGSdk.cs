/*
 * Reports failure at once with an empty message and starts nothing.
 */
using UnityEngine;

class PCXGSdk : IPlatformXGSdk
{
    
    public void initXGSdk(long access_id, string access_key, XGInitSuccess initSuccess, XGInitFailed initFailed)
    {
        initFailed(string.Empty);
    }

}
