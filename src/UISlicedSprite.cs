/*
 * A UISprite whose type property always reports Sliced.
 */
using System;
using UnityEngine;

[ExecuteInEditMode]
public class UISlicedSprite : UISprite
{

    public override Type type
    {
        get
        {
            return Type.Sliced;
        }
    }
}
