/*
 * Mutable pair of integer coordinates; as a struct it is copied on assignment.
 */
namespace QCPRClassroom.CameraAlgorithm
{
    public struct Point
    {
        public Point(int x, int y)
        {
            X = x;
            Y = y;
        }
        public int X { get; set; }
        public int Y { get; set; }
    }
}
