/*
 * Edits 2D polygons on the x-z plane, seen from above through an orthographic camera, over a
 * 50-unit grid with orange axis lines. The mouse handlers unproject window positions onto the
 * plane and then add, pick, drag or delete polygon vertices. _SelPolygon and its Sel index carry
 * the picked vertex from MouseDown through MouseMove to MouseUp. Editable polygons load from and
 * save to a line-based text format. Background polygons can be loaded alongside them for
 * reference. Extrude hands only the editable polygons to a Scene3D.
 */
using System;
using System.Windows.Forms;
using System.Collections.Generic;
using System.IO;
using Lib3D;

namespace Extrude
{
	public class Scene2D : Scene
	{
		/// <summary>
		/// Holds the editable polygons; Initialize adds it as the last child, which the copy
		/// constructor depends on.
		/// </summary>
		private SceneNode _Polygons;
		/// <summary>
		/// Holds polygons loaded with bg set; Save never writes them and MouseDown never hit-tests
		/// them.
		/// </summary>
		private SceneNode _BgPolygons;
		/// <summary>
		/// Half-height of the visible area in world units; SetProjection scales it by the aspect
		/// ratio for the half-width.
		/// </summary>
		private double _Zoom;
		/// <summary>
		/// Polygon that add mode appends to and whose Sel vertex MouseMove drags; null when nothing
		/// is selected.
		/// </summary>
		private Polygon _SelPolygon;
		
		private readonly double GridSize = 50;			// Distance between grid lines.
		private readonly int GridDim = 101;				// Must be an odd number.
		
		public Scene2D(Scene2D scene) : base(scene)
		{
			// Finds both polygon groups by position, which works because Initialize adds
			// _BgPolygons and then _Polygons as the final two children.
			_BgPolygons = Last.Previous;
			_Polygons = Last;
			_Zoom = 500;
			_SelPolygon = null;
		}
		
		public Scene2D(Control viewControl) : base(viewControl)
		{
			Initialize();
		}

		public override void Clear()
		{
			_Polygons.ClearChildren();
			_BgPolygons.ClearChildren();
			_SelPolygon = null;
			// Resetting the camera also returns _Zoom to 500.
			InitializeCamera();
		}
		
		public void SwapWinding()
		{
			if (_SelPolygon != null)
			{
				_SelPolygon.SwapWinding();
			}
		}
		
		/// <summary>
		/// Each "p" line starts a new polygon, and each following line is one point parsed by
		/// Vector2's string constructor; blank lines and lines starting with # are skipped. A
		/// foreground load clears everything and resets the camera, while a background load
		/// replaces only the background group.
		/// </summary>
		public void Load(string file, bool bg)
		{
			string[] lines = File.ReadAllLines(file);
			Polygon p = null;
			if (bg)
			{
				_BgPolygons.ClearChildren();
			}
			else
			{
				Clear();
			}
			
			foreach (string rawLine in lines)
			{
				string line = rawLine.Trim();
				if (line.Length != 0 && !line.StartsWith("#"))
				{
					if (line == "p")
					{
						// A polygon's buffers are built once its points are complete, either when
						// the next "p" arrives or after the loop; the flag is false for background
						// polygons and true for editable ones.
						if (p != null)
						{
							p.CreateGeometryBuffers(!bg);
						}
						p = new Polygon(GraphicsSystem);
						if (bg)
						{
							_BgPolygons.AddChild(p);
						}
						else
						{
							_Polygons.AddChild(p);
						}
					}
					else
					{
						p.Points.Add(new Vector2(line));
					}
				}
			}
			if (p != null)
			{
				p.CreateGeometryBuffers(!bg);
			}
			_SelPolygon = null;
		}
		
		public void Save(string file)
		{
			// Capacity counts one "p" line plus one line per point for each polygon, and the +1
			// below covers the header; two triangles give 8 + 1 = 9 lines.
			int count = 0;
			foreach (Polygon p in _Polygons)
			{
				count += p.Points.Count + 1;
			}
			
			var lines = new List<string>(count + 1);
			// Load skips this line because it starts with #.
			lines.Add("# Polygon dump from Extrude program by Northwind Studio @2010");
			foreach (Polygon p in _Polygons)
			{
				lines.Add("p");
				foreach (var point in p.Points)
				{
					lines.Add(string.Format("{0} {1}", point.X, point.Y));
				}
			}
			
			File.WriteAllLines(file, lines.ToArray());
		}

		public void Extrude(Scene3D scene, double height, double resolution)
		{
			scene.Extrude(_Polygons, height, resolution);
		}
		
		public override void Draw()
		{
			GraphicsSystem.Draw();
		}

		/// <summary>
		/// In add mode the click is appended to the selected polygon, or starts a new one if none
		/// is selected. Otherwise, the first polygon with a vertex within 10 units of the unsnapped
		/// click on both axes gets Sel set to that vertex and becomes selected. With delete set,
		/// that vertex is removed instead, and a polygon left empty is detached.
		/// </summary>
		public void MouseDown(MouseEventArgs e, bool snap, bool add, bool delete)
		{
			var matrix = Camera.ProjectionMatrix * Camera.ViewMatrix;
			// Window Y grows downward, so it is flipped to the viewport's bottom-up convention
			// before unprojecting at depth 0; the plane position comes back in X and Z.
			var p = matrix.Unproject(e.X, ViewControl.ClientSize.Height - e.Y, 0, ViewControl.ClientSize.Width, ViewControl.ClientSize.Height);
			double x = p.X;
			double z = p.Z;
			
			if (snap)
			{
				// Snapping rounds to the nearest grid line: x = 74 gives round(1.48) * 50 = 50.
				x = Math.Round(x/GridSize) * GridSize;
				z = Math.Round(z/GridSize) * GridSize;
			}
			
			Button = e.Button;
			MouseLast = new Vector2(e.X, e.Y);
			if (_SelPolygon != null)
			{
				_SelPolygon.Sel = -1;
			}
			
			if (add)
			{
				if (_SelPolygon != null)
				{
					_SelPolygon.Points.Add(new Vector2(x, z));
				}
				else
				{
					_Polygons.AddChild(_SelPolygon = new Polygon(GraphicsSystem));
					_SelPolygon.Points.Add(new Vector2(x, z));
				}
				_SelPolygon.CreateGeometryBuffers(true);
			}
			else
			{
				_SelPolygon = null;
				foreach (Polygon poly in _Polygons)
				{
					poly.Sel = -1;
					for (int i = 0; i != poly.Points.Count; ++i)
					{
						double x2 = poly.Points[i].X;
						double z2 = poly.Points[i].Y;
						if (p.X >= x2 - 10 && p.X <= x2 + 10 && p.Z >= z2 - 10 && p.Z <= z2 + 10)
						{
							poly.Sel = i;
							break;
						}
					}
					if (poly.Sel != -1)
					{
						if (delete)
						{
							poly.Points.RemoveAt(poly.Sel);
							poly.Sel = -1;
							if (poly.Points.Count == 0)
							{
								poly.Detach();
							}
							poly.CreateGeometryBuffers(true);
						}
						else
						{
							_SelPolygon = poly;
						}
						// Stops at the first polygon hit, so overlapping vertices resolve to the
						// earliest polygon in the group.
						break;
					}
				}				
			}
		}
		
		/// <summary>
		/// Clearing Sel ends a drag but keeps _SelPolygon, so later add clicks keep extending the
		/// same polygon.
		/// </summary>
		public void MouseUp(MouseEventArgs e)
		{
			Button = MouseButtons.None;
			if (_SelPolygon != null)
			{
				_SelPolygon.Sel = -1;
			}
		}
		
		public void MouseMove(MouseEventArgs e, bool snap, bool camera, bool move)
		{
			Vector2 mouseMove = new Vector2(e.X, e.Y);

			Vector2 delta = mouseMove - MouseLast;
			MouseLast = mouseMove;
			if (camera)
			{
				if (this.Button == MouseButtons.Left)
				{
					// Position and target move together by 5 units per pixel, which keeps the
					// straight-down view; screen x maps to world x and screen y to world z.
					Camera.Position += new Vector3(delta.X, 0, delta.Y) * 5;
					Camera.Target += new Vector3(delta.X, 0, delta.Y) * 5;
				}
				else if (this.Button == MouseButtons.Right)
				{
					// _Zoom is the half-height of the visible area, so dragging down by 10 pixels
					// widens the view by 100 units each way; it shrinks to one grid cell at the least.
					_Zoom = Math.Max(_Zoom + delta.Y * 10, GridSize);
				}
				SetProjection();
			}
			else if (move && _SelPolygon != null)
			{
				var polygon = _SelPolygon;
				// A vertex follows the mouse only between a MouseDown that picked it and the
				// MouseUp that clears Sel.
				if (polygon.Sel != -1)
				{
					var matrix = Camera.ProjectionMatrix * Camera.ViewMatrix;
					var p = matrix.Unproject(e.X, ViewControl.ClientSize.Height - e.Y, 0, ViewControl.ClientSize.Width, ViewControl.ClientSize.Height);
					double x = p.X;
					double z = p.Z;
					
					if (snap)
					{
						x = Math.Round(x/GridSize) * GridSize;
						z = Math.Round(z/GridSize) * GridSize;
					}
					
					polygon.Points[polygon.Sel] = new Vector2(x, z);
					polygon.CreateGeometryBuffers(true);
				}
			}
		}

		protected override void InitializeCamera()
		{
			GraphicsSystem.Camera = new Camera();
			Camera.OrthoProjection = true;
			Camera.Position = new Vector3(0, 1, 0);
			Camera.Target = new Vector3(0, 0, 0);
			Camera.Up = new Vector3(0, 0, 1);
			
			// The camera looks straight down the y axis with +z as screen up; near and far
			// straddle y = 0, so geometry on the plane stays inside the ortho volume.
			Camera.NearPlane = -100;
			Camera.FarPlane = 100;
			
			_Zoom = 500;
			SetProjection();
		}
		
		/// <summary>
		/// With _Zoom 500 and aspect 1.5, the view spans -750..750 across and -500..500 vertically,
		/// so grid cells stay square.
		/// </summary>
		private void SetProjection()
		{
			double aspect = GraphicsSystem.Aspect;
			Camera.Left = -_Zoom*aspect;
			Camera.Right = _Zoom*aspect;
			Camera.Bottom = -_Zoom;
			Camera.Top = _Zoom;
		}

		private void Initialize()
		{	
			double min = -GridDim/2 * GridSize;
			double max = +GridDim/2 * GridSize;
			
			// Create our grid buffer.
			var buffer = new GeometryBuffer(GraphicsSystem);
			buffer.PrimitiveType = PrimitiveType.Lines;
			buffer.Vertices = new List<Vertex>(GridDim * 4);
			buffer.Indices = new List<int>(GridDim*4);
			
			int index = 0;
			// Each step adds a line along z at x = pos and one along x at z = pos, with four
			// vertices indexed in order, giving 404 of each.
			for (int i = 0; i != GridDim; ++i)
			{
				double pos = min + i*GridSize;
				buffer.Vertices.Add(new Vertex(new Vector3(pos, 0, min), Vector3.Zero, Vector2.Identity));
				buffer.Vertices.Add(new Vertex(new Vector3(pos, 0, max), Vector3.Zero, Vector2.Identity));
				buffer.Vertices.Add(new Vertex(new Vector3(min, 0, pos), Vector3.Zero, Vector2.Identity));
				buffer.Vertices.Add(new Vertex(new Vector3(max, 0, pos), Vector3.Zero, Vector2.Identity));
				for (int j = 0; j != 4; ++j)
				{
					buffer.Indices.Add(index);
					++index;
				}
			}
			
			// create our grid node.
			Materials[0].LineWidth = 1;
			Materials[0].LightingEnabled = false;
			Materials[0].BlendEnabled = false;
			Materials[0].DiffuseColor = new Vector4(0.5, 0.5, 0.5, 1.0);
			// The grid is drawn through the scene's own material rather than a child node.
			Materials[0].GeometryBuffer = buffer;
			Materials[0].Pass = RenderPass.Solid;

			// Create x-z axis lines.
			var axis = new SceneNode(GraphicsSystem);
			buffer = new GeometryBuffer(GraphicsSystem);
			buffer.PrimitiveType = PrimitiveType.Lines;
			buffer.Vertices = new List<Vertex>(new Vertex[]
				{
					new Vertex(new Vector3(0, 0, min), Vector3.Zero, Vector2.Identity),
					new Vertex(new Vector3(0, 0, max), Vector3.Zero, Vector2.Identity),
					new Vertex(new Vector3(min, 0, 0), Vector3.Zero, Vector2.Identity),
					new Vertex(new Vector3(max, 0, 0), Vector3.Zero, Vector2.Identity)
				});
			buffer.Indices = new List<int>(new int[]{0, 1, 2, 3});

			axis.Materials[0].LightingEnabled = false;
			axis.Materials[0].BlendEnabled = false;
			axis.Materials[0].LineWidth = 2;
			axis.Materials[0].DiffuseColor = new Vector4(1.0, 0.5, 0.0, 1.0);
			axis.Materials[0].GeometryBuffer = buffer;	
			axis.Materials[0].Pass = RenderPass.Solid;

			AddChild(axis);
			
			_BgPolygons = new SceneNode(GraphicsSystem);
			AddChild(_BgPolygons);

			_Polygons = new SceneNode(GraphicsSystem);
			AddChild(_Polygons);

			_SelPolygon = null;
		}
	}
}
