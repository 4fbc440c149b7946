/*
 * Builds the user data object from a database user record by copying its fields in Init.
 */
using ZenteDex;
using ZenteDex.Network;

using System;
using System.Collections.Generic;
using UnityEngine;

public class RsUserData : RsDBUser
{    
    public RsUserData()
    {
        
    }

    public void Init(RsDBUser userInfo)
    {
        RsNetFunction.CopyTo(this, userInfo);
    }
}
