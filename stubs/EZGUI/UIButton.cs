// Stand-in for the EZ GUI UI kit's UIButton (not the real kit).
using System;
using System.Reflection;
using UnityEngine;

public class UIButton : SpriteRoot, IEZDragDrop
{
    public MonoBehaviour scriptWithMethodToInvoke;
    public string methodToInvoke = "";
    public SpriteText spriteText;
    public bool controlIsEnabled = true;

    EZInputDelegate _inputDelegate;

    public object Data { get; set; }

    public string Text
    {
        get { return spriteText != null ? spriteText.Text : ""; }
        set
        {
            if (spriteText != null)
            {
                spriteText.Text = value;
            }
        }
    }

    public void AddInputDelegate(EZInputDelegate del)
    {
        _inputDelegate += del;
    }

    public override void Hide(bool tf)
    {
        base.Hide(tf);
        if (spriteText != null)
        {
            spriteText.Hide(tf);
        }
    }

    public virtual void OnInput(ref POINTER_INFO ptr)
    {
        if (!controlIsEnabled || IsHidden())
        {
            return;
        }

        if (_inputDelegate != null)
        {
            _inputDelegate(ref ptr);
        }

        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP && scriptWithMethodToInvoke != null && !string.IsNullOrEmpty(methodToInvoke))
        {
            // This stub calls the method at once, in the same call. EZ GUI's button passes the
            // name to MonoBehaviour.Invoke with its delay setting.
            InvokeByName(scriptWithMethodToInvoke, methodToInvoke);
        }
    }

    // Host-facing: PRESS then TAP.
    public void SimulateTap()
    {
        SimulateInput(POINTER_INFO.INPUT_EVENT.PRESS);
        SimulateInput(POINTER_INFO.INPUT_EVENT.TAP);
    }

    // Host-facing: one pointer event; an exception is logged like one in an engine message.
    public void SimulateInput(POINTER_INFO.INPUT_EVENT evt)
    {
        POINTER_INFO ptr = new POINTER_INFO();
        ptr.evt = evt;
        ptr.targetObj = this;
        try
        {
            OnInput(ref ptr);
        }
        catch (Exception e)
        {
            Debug.LogException(e);
        }
    }

    static void InvokeByName(MonoBehaviour target, string methodName)
    {
        const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        for (Type type = target.GetType(); type != null; type = type.BaseType)
        {
            MethodInfo method = type.GetMethod(methodName, flags, null, Type.EmptyTypes, null);
            if (method != null)
            {
                try
                {
                    method.Invoke(target, null);
                }
                catch (TargetInvocationException e)
                {
                    System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                }
                return;
            }
        }
        Debug.LogError("UIButton: " + target.GetType().Name + " has no method " + methodName + "()");
    }
}
