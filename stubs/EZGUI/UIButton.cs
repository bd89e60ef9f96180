// Stand-in for the EZ GUI UI kit's UIButton (not the real kit).
using System;
using System.Reflection;
using UnityEngine;

/// <summary>
/// A push button. OnInput passes each pointer event to the input delegates and, on TAP, calls
/// methodToInvoke on scriptWithMethodToInvoke by name. A disabled or hidden button ignores input.
/// </summary>
public class UIButton : SpriteRoot, IEZDragDrop
{
    public MonoBehaviour scriptWithMethodToInvoke;
    public string methodToInvoke = "";
    public SpriteText spriteText;
    public bool controlIsEnabled = true;
    public object data;

    EZInputDelegate _inputDelegate;

    public object Data
    {
        get { return data; }
        set { data = value; }
    }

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

    public void SetInputDelegate(EZInputDelegate del)
    {
        _inputDelegate = del;
    }

    public void AddInputDelegate(EZInputDelegate del)
    {
        _inputDelegate += del;
    }

    public void RemoveInputDelegate(EZInputDelegate del)
    {
        _inputDelegate -= del;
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
            InvokeByName(scriptWithMethodToInvoke, methodToInvoke);
        }
    }

    /// <summary>Host-facing: a finger pressing and lifting on this button (PRESS then TAP).</summary>
    public void SimulateTap()
    {
        SimulateInput(POINTER_INFO.INPUT_EVENT.PRESS);
        SimulateInput(POINTER_INFO.INPUT_EVENT.TAP);
    }

    /// <summary>
    /// Host-facing: sends one pointer event to OnInput, e.g. PRESS then MOVE_OFF for a finger that
    /// slides off. An exception is logged like one in an engine message.
    /// </summary>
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

    // Finds a parameterless method of that name at any access level, walking up the base classes.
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
