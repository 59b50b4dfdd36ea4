/*
 * Three-int address of folder, thread and entry; Equals compares all fields, so Contains, Distinct
 * and Except treat equal addresses as one.
 */
using UnityEngine;

public struct Int3
{
    public int x;
    public int y;
    public int z;

    public Int3(int x, int y, int z)
    {
        this.x = x;
        this.y = y;
        this.z = z;
    }

    public override bool Equals(object obj)
    {
        if (!(obj is Int3)) return false;

        var v = (Int3)obj;
        if (v.x == x && v.y == y && v.z == z) return true;

        return false;
    }

    // Some helpful stuff below
    public override int GetHashCode()
    {
        // (0, 1, 2) hashes to 0 + 11 + 202 = 213.
        return x + y * 11 + z * 101;
    }

    public override string ToString()
    {
        return x + " " + y + " " + z;
    }
}
