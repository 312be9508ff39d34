namespace Lib3D
{
	/// <summary>
	/// Members carry explicit numeric values, so casting one to int gives these codes, not its
	/// position in the list; Zero and One are 0 and 1.
	/// </summary>
	public enum BlendFactor
	{
		Zero = 0,
		One = 1,
		SourceAlpha = 0x0302,
		InverseSourceAlpha = 0x0303,
		SourceColor = 0x0300,
		InverseSourceColor = 0x0301,
		DestinationAlpha = 0x0304,
		InverseDestinationAlpha = 0x0305,
		DestinationColor = 0x0306,
		InverseDestinationeColor = 0x0307
	}

	public enum CullMode
	{
		None,
		Clockwise,
		CounterClockwise
	}

	/// <summary>
	/// Values are explicit and not consecutive, so no code may treat them as a 0-based index or
	/// range.
	/// </summary>
	public enum PrimitiveType
	{
		Points = 0x0000,
		Lines = 0x0001,
		Triangles = 0x0004,
		Quads = 0x0007,
		Polygon = 0x0009
	}

	public enum RenderPass
	{
		Background,
		Solid,
		Transparent,
		Immediate
	}

	public class Material
	{
		#region Public Constructors

		/// <summary>
		/// Blending starts off, but the factors are preset to SourceAlpha with InverseSourceAlpha,
		/// so turning on BlendEnabled alone selects that pair. CullMode is set to Clockwise here,
		/// although None is the enum's zero value.
		/// </summary>
		public Material(GraphicsSystem graphicsSystem)
		{
			this.Name = "";
			this.Enabled = true;
			this.LightingEnabled = true;
			this.BlendEnabled = false;
			this.ColorMaterialEnabled = false;
			this.Pass = RenderPass.Solid;
			this.SourceBlend = BlendFactor.SourceAlpha;
			this.DestBlend = BlendFactor.InverseSourceAlpha;
			this.CullMode = CullMode.Clockwise;
			this.PointSize = 1.0;
			this.LineWidth = 1.0;

			this.AmbientColor = new Vector4(0.2, 0.2, 0.2, 1.0);
			this.DiffuseColor = new Vector4(0.6, 0.6, 0.6, 1.0);
			this.SpecularColor = new Vector4(0.0, 0.0, 0.0, 1.0);
			this.EmissiveColor = new Vector4(0.0, 0.0, 0.0, 1.0);
			this.Power = 25.0;
			// The GraphicsSystem property reads through this buffer, so the material's graphics
			// system is the one passed here.
			this.GeometryBuffer = new GeometryBuffer(graphicsSystem);

			this.TextureEnabled = true;
			// TextureEnabled is true while Texture is null, so users of a new material must cope
			// with a missing texture even when texturing is on.
			this.Texture = null;
			this.TextureMatrix = Matrix.CreateIdentity();
		}

		/// <summary>
		/// A null argument throws NullReferenceException on the first read.
		/// </summary>
		public Material(Material material)
		{
			this.Name = material.Name;
			this.Enabled = material.Enabled;
			this.LightingEnabled = material.LightingEnabled;
			this.BlendEnabled = material.BlendEnabled;
			this.ColorMaterialEnabled = material.ColorMaterialEnabled;
			this.Pass = material.Pass;
			this.SourceBlend = material.SourceBlend;
			this.DestBlend = material.DestBlend;
			this.CullMode = material.CullMode;
			this.PointSize = material.PointSize;
			this.LineWidth = material.LineWidth;

			this.AmbientColor = material.AmbientColor;
			this.DiffuseColor = material.DiffuseColor;
			this.SpecularColor = material.SpecularColor;
			this.EmissiveColor = material.EmissiveColor;
			this.Power = material.Power;
			// Only the geometry buffer is rebuilt as a new GeometryBuffer from the source's; every
			// other member is assigned straight from the source.
			this.GeometryBuffer = new GeometryBuffer(material.GeometryBuffer);

			this.TextureEnabled = material.TextureEnabled;
			this.Texture = material.Texture;
			this.TextureMatrix = material.TextureMatrix;
		}

		#endregion

		#region Public Properties

		/// <summary>
		/// This has no field of its own: it follows whatever GeometryBuffer holds, and throws if
		/// GeometryBuffer has been set to null.
		/// </summary>
		public GraphicsSystem GraphicsSystem
		{
			get { return this.GeometryBuffer.GraphicsSystem; }
		}

		public string Name { get; set; }
		public bool Enabled { get; set; }
		public bool LightingEnabled { get; set; }
		public bool BlendEnabled { get; set; }
		public bool ColorMaterialEnabled { get; set; }
		public RenderPass Pass { get; set; }
		public BlendFactor SourceBlend { get; set; }
		public BlendFactor DestBlend { get; set; }
		public CullMode CullMode { get; set; }
		public double LineWidth { get; set; }
		public double PointSize { get; set; }

		public Vector4 AmbientColor { get; set; }
		public Vector4 DiffuseColor { get; set; }
		public Vector4 SpecularColor { get; set; }
		public Vector4 EmissiveColor { get; set; }
		public double Power { get; set; }
		public GeometryBuffer GeometryBuffer { get; set; }

		public bool TextureEnabled { get; set; }
		public Texture Texture { get; set; }
		public Matrix TextureMatrix { get; set; }

		#endregion
	}
}
