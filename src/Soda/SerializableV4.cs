using System;
using UnityEngine;

namespace Soda
{
    /// <summary>
    /// Four floats that can be saved with the binary formatter, standing for a Color (x, y, z, w =
    /// r, g, b, a) in saved soda data.
    /// </summary>
    [Serializable]
    public struct SerializableV4
    {
        public float x;
        public float y;
        public float z;
        public float w;

        public SerializableV4(float x, float y, float z, float w)
        {
            this.x = x;
            this.y = y;
            this.z = z;
            this.w = w;
        }

        public static implicit operator SerializableV4(Color color)
        {
            return new SerializableV4(color.r, color.g, color.b, color.a);
        }

        public static implicit operator Color(SerializableV4 value)
        {
            return new Color(value.x, value.y, value.z, value.w);
        }
    }
}
