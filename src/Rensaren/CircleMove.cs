/*
 * Places its object each frame on a circle of the given radius around position, in the XY plane,
 * with angle in degrees measured clockwise from the top. isWorld chooses whether world or local
 * coordinates are written.
 */
using UnityEngine;

namespace Rensaren
{
    public class CircleMove : MonoBehaviour
    {
        private Transform trans;

        public float angle;

        public Vector3 position = Vector3.zero;

        public float radius = 16;

        public bool isWorld;

        public Vector3 transPosition
        {
            get
            {
                return isWorld ? trans.position : trans.localPosition;
            }
            private set
            {
                if (isWorld)
                {
                    trans.position = value;
                }
                else
                {
                    trans.localPosition = value;
                }
            }
        }

        void Awake()
        {
            trans = transform;
        }

        void Update()
        {
            // Converts angle to a counter-clockwise angle from +X. With angle 0 and radius 16,
            // angleReal is 90, so the offset is (0, 16), the top of the circle.
            var angleReal = -(angle - 90);
            float y = radius * Mathf.Cos(angleReal * Mathf.Deg2Rad);
            float z = radius * Mathf.Sin(angleReal * Mathf.Deg2Rad);

            var pos = position;
            pos.x += y;
            pos.y += z;

            transPosition = pos;

            while (angle < 0)
                angle += 360;
            while (angle > 360)
                angle -= 360;
        }
    }
}
