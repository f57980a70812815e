/*
 * Axial hex coordinates stored as X and Z, with Y derived so that the three always sum to zero.
 * FromOffsetCoordinates shifts X back by half the row, rounding toward negative infinity for
 * negative rows. Example: (3,5) gives X 1, and (0,-3) gives X 2. FromLocalPosition turns a
 * grid-local point into fractional cube values and rounds each one. If the rounding broke the zero
 * sum, it recomputes whichever axis had the largest rounding error.
 */
using UnityEngine;

[System.Serializable]
public struct HexCoordinates
{
    [SerializeField]
    private int x, z;

    public HexCoordinates(int x, int z)
    {
        this.x = x;
        this.z = z;
    }

    public int X { get { return x; } }

    public int Z { get { return z; } }

    public int Y { get { return -X - Z; } }

    public static HexCoordinates FromOffsetCoordinates(int x, int z)
    {
        if (z >= 0) {
            return new HexCoordinates(x - z / 2, z);
        } else {
            return new HexCoordinates(x - (z - 1) / 2, z);
        }
    }

    public static HexCoordinates FromLocalPosition(Vector3 position)
    {
        float x = position.x / (HexMetrics.innerRadius * 2f);
        float y = -x;

        float offset = position.z / (HexMetrics.outerRadius * 3f);
        x -= offset;
        y -= offset;

        int iX = Mathf.RoundToInt(x);
        int iY = Mathf.RoundToInt(y);
        int iZ = Mathf.RoundToInt(-x - y);

        if (iX + iY + iZ != 0) {
            float dX = Mathf.Abs(x - iX);
            float dY = Mathf.Abs(y - iY);
            float dZ = Mathf.Abs(-x - y - iZ);

            if (dX > dY && dX > dZ) {
                iX = -iY - iZ;
            } else if (dZ > dY) {
                iZ = -iX - iY;
            }
        }

        return new HexCoordinates(iX, iZ);
    }

    public override string ToString()
    {
        return "(" + X.ToString() + ", " + Y.ToString() + ", " + Z.ToString() + ")";
    }

    public string ToStringOnSeparateLines(string name)
    {
        return string.Format("({0}, {1})", X.ToString(), Z.ToString());
    }
}
