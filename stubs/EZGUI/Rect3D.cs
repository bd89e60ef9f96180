// Stand-in for the EZ GUI UI kit's Rect3D (not the real kit).
using UnityEngine;

public struct Rect3D
{
    Vector3 _topLeft;
    Vector3 _topRight;
    Vector3 _bottomLeft;

    public void FromPoints(Vector3 tl, Vector3 tr, Vector3 bl)
    {
        _topLeft = tl;
        _topRight = tr;
        _bottomLeft = bl;
    }

    public void MultFast(Matrix4x4 matrix)
    {
        _topLeft = matrix.MultiplyPoint3x4(_topLeft);
        _topRight = matrix.MultiplyPoint3x4(_topRight);
        _bottomLeft = matrix.MultiplyPoint3x4(_bottomLeft);
    }
}
