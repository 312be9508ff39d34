using System.Windows.Forms;
using Extrude;
using Lib3D;
using Xunit;

namespace Tests
{
    public class Lib3DTests
    {
        [Fact]
        public void MatrixTimesItsInverseIsTheIdentity()
        {
            Matrix m = Matrix.CreatePerspective(60, 1.5, 1, 1000)
                     * Matrix.CreateLookAt(new Vector3(5, 6, 7), new Vector3(1, 0, 0), new Vector3(0, 1, 0))
                     * Matrix.CreateTranslation(new Vector3(3, -2, 1))
                     * Matrix.CreateRotation(new Vector3(1, 2, 3), 40)
                     * Matrix.CreateScaling(new Vector3(2, 3, 4));

            Matrix r = m * Matrix.Invert(m);
            Matrix identity = Matrix.CreateIdentity();
            foreach (var field in typeof(Matrix).GetFields())
                Assert.Equal((double)field.GetValue(identity), (double)field.GetValue(r), 9);
        }
    }
}
