/*
 * Base command type whose Excute overloads are all virtual; here each one just returns true, or
 * default(T) boxed as object for the generic overloads that return object. The overload taking a
 * network result does act: it passes ret_code and data to the callback when one is given.
 */
using UnityEngine;
using System;

public class Command
{
    public Command() { }

    public virtual bool Excute()
    {
        return true;
    }

    public virtual bool Excute(object arg)
    {
        return true;
    }

    public virtual object Excute<T>()
    {
        return default(T);
    }

    public virtual object Excute<T>(params object[] args)
    {
        return default(T);
    }

    public virtual bool Excute(params object[] args)
    {

        return true;
    }
    
    public virtual bool Excute(Action action) 
    {
        return true;
    }

    public virtual bool Excute<T1>(Action<T1> action)
    {
        return true;
    }

    public virtual bool Excute<T1,T2>(Action<T1, T2> action)
    {
        return true;
    }

    public virtual bool Excute<T1,T2,T3>(Action<T1, T2, T3> action)
    {
        return true;
    }

    public virtual bool Excute<T1,T2,T3,T4>(Action<T1, T2, T3, T4> action) 
    {
        return true;
    }

    public virtual bool Excute(NetworkPacketProtocol.json_recv_base recvResult, Action<string, string> callBack)
    {
        // recvResult has to be non-null whenever a callback is passed.
        if (callBack != null)
        {
            callBack(recvResult.ret_code, recvResult.data);
            callBack = null;
        }

        return true;
    }
}
