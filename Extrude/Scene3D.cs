/*
 * Shows the extruded result in 3D under a perspective camera, lit by two opposed lights. Left drag
 * orbits the camera and right drag moves it toward or away from the target. Extrude rebuilds the
 * one mesh node's geometry from a group of polygons, and SetTexture swaps its texture through the
 * texture loader. Save exports the mesh materials as an OBJ file. Clear and Dispose release the
 * mesh buffer, texture and loader cache.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using Lib3D;

namespace Extrude
{
	public class Scene3D : Scene
	{
		private SceneNode _Mesh;
		private TextureLoader _TexLoader;
		
		public Scene3D(Scene3D scene) : base(scene)
		{
			// Takes the mesh by position, since the other constructor adds it as the first child;
			// the texture loader is shared with the source scene, not duplicated.
			_Mesh = First;
			_TexLoader = scene._TexLoader;
		}
		
		public Scene3D(Control viewControl) : base(viewControl)
		{
			_Mesh = new SceneNode(GraphicsSystem);
			_Mesh.Materials[0].Name = "mat1";

			_TexLoader = new TextureLoader(GraphicsSystem);
			AddChild(_Mesh);
			// The lights sit at opposite corners, so faces on both sides of the mesh get lit.
			AddChild(new LightSceneNode(GraphicsSystem, new Vector3(800, 800, 800), new Vector4(1.0, 1.0, 1.0, 1.0), 0.0001f));
			AddChild(new LightSceneNode(GraphicsSystem, new Vector3(-800, -800, -800), new Vector4(1.0, 1.0, 1.0, 1.0), 0.0001f));
		}

		/// <summary>
		/// The old texture and loader cache are dropped first, so a missing file leaves the mesh
		/// untextured rather than keeping the previous image.
		/// </summary>
		public void SetTexture(string file)
		{
			_Mesh.Materials[0].Texture = null;
			_TexLoader.Clear();
			
			if (File.Exists(file))
			{
				_Mesh.Materials[0].Texture = _TexLoader.Get(file);
			}
		}
		
		public override void Clear()
		{
			// The old buffer is disposed and replaced with an empty one, so Extrude and Dispose
			// still find a buffer to release.
			_Mesh.Materials[0].GeometryBuffer.Dispose();
			_Mesh.Materials[0].GeometryBuffer = new GeometryBuffer(GraphicsSystem);
			_Mesh.Materials[0].Texture = null;
			_TexLoader.Clear();
			
			InitializeCamera();
		}
		
		public override void Draw()
		{
			GraphicsSystem.Draw();
		}
		
		public void MouseDown(MouseEventArgs e)
		{
			Button = e.Button;
			MouseLast = new Vector2(e.X, e.Y);
		}
		
		public void MouseUp(MouseEventArgs e)
		{
			Button = MouseButtons.None;
		}
		
		public void MouseMove(MouseEventArgs e)
		{
			// MouseLast only changes inside this branch, so MouseDown must set it when a drag
			// starts.
			if (this.Button == MouseButtons.Left || this.Button == MouseButtons.Right)
			{
				Vector2 newMouseMove = new Vector2(e.X, e.Y);

				Vector2 delta = newMouseMove - MouseLast;
				MouseLast = newMouseMove;
				if (this.Button == MouseButtons.Left)
				{
					Camera.RotateAroundTarget(delta);
				}
				else
				{
					// Right-drag dollies toward or away from the target in fixed 20-unit steps, stopping
					// at the near plane's distance; only the sign of the vertical movement matters.
					Vector3 offset = Camera.Position - Camera.Target;
					offset = Vector3.Normalize(offset) * Math.Max(offset.Length() + Math.Sign(delta.Y)*20, Camera.NearPlane);
					Camera.Position = Camera.Target + offset;
				}
			}
		}
		
		protected override void InitializeCamera()
		{
			GraphicsSystem.Camera = new Camera();
			Camera.Position = new Vector3(500, 500, 500);
			Camera.Target = new Vector3(0, 0, 0);
			Camera.Up = new Vector3(-1, 1, -1);
			Camera.FOV = 60;
			Camera.Aspect = GraphicsSystem.Aspect;
			Camera.NearPlane = 1;
			Camera.FarPlane = 5000;
		}
		
		public void Save(string file)
		{
			OBJFile.Write(file, _Mesh.Materials);
		}

		/// <summary>
		/// Polygons with positive area are reversed on a copy, so all extruded outlines share one
		/// winding and the editor's points stay untouched. Each polygon is extruded and given
		/// texture coordinates separately, then all are merged. Indices are shifted by the vertex
		/// count merged so far: after an 8-vertex first buffer, the second buffer's index 0 becomes
		/// 8.
		/// </summary>
		public void Extrude(SceneNode polygons, double height, double resolution)
		{
			var groups = new List<GeometryBuffer>();
			
			_Mesh.Materials[0].GeometryBuffer.Dispose();
			foreach (Polygon poly in polygons)
			{
				List<Vector2> points = poly.Points;
				if (poly.GetArea() > 0)
				{
					poly.SwapWinding(points = new List<Vector2>(points));
				}
				
				var buffer = new GeometryBuffer(GraphicsSystem);
				buffer.Extrude(points, height);
				buffer.CalcTextureCoordinates(Matrix.CreateIdentity(), resolution);
				groups.Add(buffer);
			}
			GeometryBuffer mergedBuffer = new GeometryBuffer(GraphicsSystem);
			for (int i = 0; i != groups.Count; ++i)
			{
				int baseIndex = mergedBuffer.Vertices.Count;
				mergedBuffer.Vertices.AddRange(groups[i].Vertices);
				for (int j = 0; j != groups[i].Indices.Count; ++j)
				{
					mergedBuffer.Indices.Add(groups[i].Indices[j] + baseIndex);
				}
			}
			// Compiled once, after every group is merged.
			mergedBuffer.Compile();
			_Mesh.Materials[0].GeometryBuffer = mergedBuffer;
		}

		public override void Dispose()
		{
			// Releases the texture, buffer and loader cache before the base scene is disposed.
			_Mesh.Materials[0].Texture = null;
			_Mesh.Materials[0].GeometryBuffer.Dispose();
			_TexLoader.Clear();
			base.Dispose();
		}
	}
}
