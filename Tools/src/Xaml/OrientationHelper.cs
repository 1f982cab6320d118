/*
 * Maps a device orientation reading to a rotation angle in degrees, with a radians variant built
 * on the degree value.
 */
using System;
using Windows.Devices.Sensors;

namespace Tools.Xaml
{
    public static class OrientationHelper
    {
        public static double GetRotation(SimpleOrientation orientation)
        {
            switch (orientation)
            {
                case SimpleOrientation.NotRotated:
                    return 0;
                // Counterclockwise turns give negative angles, except 180, which is returned as
                // positive.
                case SimpleOrientation.Rotated90DegreesCounterclockwise:
                    return -90;
                case SimpleOrientation.Rotated180DegreesCounterclockwise:
                    return 180;
                case SimpleOrientation.Rotated270DegreesCounterclockwise:
                    return -270;
                // Lying flat has no screen rotation, so both face states give 0.
                case SimpleOrientation.Faceup:
                case SimpleOrientation.Facedown:
                    return 0;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        public static double GetRotationRadians(SimpleOrientation orientation)
        {
            // For example, -90 becomes -90 * π / 180 = -π/2.
            return GetRotation(orientation) * Math.PI / 180;
        }
    }
}
