/*
 * Tests Lib3D's mathematics and scene cloning directly, without a form: matrix inversion,
 * transforming a box, plane classification, ray hits on planes and boxes, and a cloned Scene2D
 * keeping its own layers.
 */
using System.Drawing;
using System.IO;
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
            // Every public field is compared through reflection, so the check does not depend on
            // how Matrix names its entries.
            foreach (var field in typeof(Matrix).GetFields())
                Assert.Equal((double)field.GetValue(identity), (double)field.GetValue(r), 9);
        }
    
        [Fact]
        public void MatrixTimesBoxEnclosesTheScaledAndMovedBox()
        {
            Matrix m = Matrix.CreateTranslation(new Vector3(10, 20, 30)) * Matrix.CreateScaling(new Vector3(2, -1, 3));

            AABBox box = m * new AABBox(new Vector3(1, 2, 3), new Vector3(4, 5, 6));

            // Scaling applies first, then translation. Corner (1, 2, 3) becomes (2, -2, 9) and
            // then (12, 18, 39). Corner (4, 5, 6) becomes (18, 15, 48). The Y flip swaps which
            // corner holds the minimum.
            Assert.Equal(new AABBox(new Vector3(12, 15, 39), new Vector3(18, 18, 48)), box);
        }

        [Fact]
        public void PlaneClassifiesBoxesAndTheSlabTestHitsMissesAndParallelRays()
        {
            var box = new AABBox(new Vector3(0, 0, 0), new Vector3(1, 1, 1));
            Assert.Equal(1, new Plane(new Vector3(1, 0, 0), 1).Classify(box));
            Assert.Equal(-1, new Plane(new Vector3(1, 0, 0), -2).Classify(box));
            Assert.Equal(0, new Plane(new Vector3(1, 0, 0), -0.5).Classify(box));

            var x2 = new Plane(new Vector3(2, 0, 0), new Vector3(2, 1, 0), new Vector3(2, 0, 1));
            Assert.Equal(1, x2.Classify(box));
            // The ray starts on x = 0 with a unit direction along X, so it meets the plane x = 2
            // at distance 2.
            Assert.Equal(2, x2.ISect(new Ray { Origin = new Vector3(0, 0.5, 0.5), Direction = new Vector3(1, 0, 0) }));

            Assert.Equal(2, box.ISect(new Ray { Origin = new Vector3(0.5, 0.5, -2), Direction = new Vector3(0, 0, 1) }));
            Assert.Null(box.ISect(new Ray { Origin = new Vector3(0.5, 0.5, -2), Direction = new Vector3(0, 0, -1) }));
            Assert.Null(box.ISect(new Ray { Origin = new Vector3(2, 0.5, -2), Direction = new Vector3(0, 0, 1) }));
            // The ray enters the X slab at t = 1 and the Z slab at t = 1.5, and the later entry,
            // 1.5, is the hit.
            Assert.Equal(1.5, box.ISect(new Ray { Origin = new Vector3(-1, 0.5, -1.5), Direction = new Vector3(1, 0, 1) }));
        }

        [Fact]
        public void ACloneOfScene2DTakesLoadedPolygonsInItsOwnLayers()
        {
            string folder = Ui.DataFolder();
            string file = Path.Combine(folder, "outline.poly");
            File.WriteAllLines(file, new[] { "p", "0 0", "1 0", "0 1" });
            using (var view = new PictureBox { Size = new Size(500, 300) })
            {
                var scene = new Scene2D(view);
                var clone = (Scene2D)scene.Clone();

                // Loading into the clone must fill only the clone's last layer. The original's
                // layer stays empty, so the two do not share layers.
                clone.Load(file, false);

                Assert.Same(clone, clone.GraphicsSystem.RootNode);
                Assert.Equal(new Vector2(1, 0), ((Polygon)Assert.Single(clone.Last)).Points[1]);
                Assert.Empty(scene.Last);
                Assert.Empty(clone.Last.Previous);
            }
            Directory.Delete(folder, true);
        }
    }
}
