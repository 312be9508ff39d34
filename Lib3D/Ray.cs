namespace Lib3D
{
    /// <summary>
    /// A ray from Origin along Direction
    /// </summary>
    public struct Ray
    {
        public Vector3 Origin;
        public Vector3 Direction;
    }
}
