/*
 * Maps CurveEnum to and from ints: EaseInOut is 0 and JumpAppear is 1. Any other value falls back
 * to 0 or EaseInOut, and GetCount always returns 2 whatever it is given.
 */
using System.Runtime.CompilerServices;
using BigOS.SaveSystem;
using UnityEngine;

public static class EnumUtil {
    public static int GetIndex(this CurveEnum a) {
        switch (a) {
            case CurveEnum.EaseInOut: return 0;
            case CurveEnum.JumpAppear: return 1;
        }
        return 0;
    }

    public static CurveEnum ConvertTo_CurveEnum(int value) {
        switch (value) {
            case 0: return CurveEnum.EaseInOut;
            case 1: return CurveEnum.JumpAppear;
        }
        return CurveEnum.EaseInOut;
    }

    public static int GetCount(CurveEnum en) {
        return 2;
    }
}
