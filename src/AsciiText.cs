/*
 * Draws the screen as a grid of text characters through a full-screen shader. Init reads the
 * font's character positions from an XML description into Charset, creates four small grid-sized
 * textures and binds them with the font texture to the material, then creates a Framebuffer.
 * Callers write characters and colours through the Framebuffer's Pixel proxy, which stores each
 * character's atlas position as a colour. Every Update copies the four arrays into the textures,
 * and OnRenderImage blits the camera image through the material so the shader can read the grid.
 */
using System;
using System.Linq;
using UnityEngine;
using System.Collections.Generic;
using System.Xml.Linq;
using System.Collections;

public class AsciiText : MonoBehaviour
{
	public TextAsset FontDescription;
	public Texture2D FontTexture;
	/// <summary>
	/// Maps each character to its top-left position in the font texture, scaled to 0..1 by the
	/// texture's width and height.
	/// </summary>
	public Dictionary<char, Vector2> Charset = new Dictionary<char, Vector2>( new CharComparer() );
	public Texture2D CharCoordsTexture;
	public Texture2D BGCharCoordsTexture;
	public Texture2D ForegroundColorTexture;
	public Texture2D BackgroundColorTexture;
	public float CharWidth { get; protected set; }
	public float CharHeight { get; protected set; }

	public Shader Shader;
	private Material material = null;
	public Material Material
	{
		get
		{
			if( material == null && Shader != null )
			{
				material = new Material( Shader );
				material.hideFlags = HideFlags.HideAndDontSave;
			}
			return material;
		}
	}

	/// <summary>
	/// Set in Awake, so with several instances the last one to wake is the one kept here.
	/// </summary>
	public static AsciiText Instance = null;

	public int ScreenWidth = 80;
	public int ScreenHeight = 24;

	public Framebuffer FrameBuffer = null;

	private void Awake()
	{
		Instance = this;
	}

	void Start()
	{
		Init();
	}

	/// <summary>
	/// The order matters: FontInit must set CharWidth and CharHeight, and the textures must exist,
	/// before MaterialInit copies them into the material, because it binds the texture objects that
	/// exist at that moment.
	/// </summary>
	protected virtual void Init()
	{
		FontInit();

		TextureInit( ref CharCoordsTexture, TextureFormat.RGHalf );
		TextureInit( ref BGCharCoordsTexture, TextureFormat.RGHalf );
		TextureInit( ref ForegroundColorTexture, TextureFormat.RGBA32 );
		TextureInit( ref BackgroundColorTexture, TextureFormat.RGBA32 );

		MaterialInit();
		FrameBufferInit();

	}

	void Update()
	{
		DrawBuffer();
	}

	void OnRenderImage( RenderTexture source, RenderTexture destination )
	{
		if( Material == null )
		{
			Graphics.Blit( source, destination );
			return;
		}

		// Gives the size of one grid cell in screen pixels; for example, a 1920-pixel-wide screen
		// with 80 columns gives 24 pixels per column.
		Material.SetFloat( "_CharWidthOnScreen", (float)Screen.width / (float)ScreenWidth );
		Material.SetFloat( "_CharHeightOnScreen", (float)Screen.height / (float)ScreenHeight );

		Graphics.Blit( source, destination, Material );
	}

	protected virtual void FrameBufferInit()
	{
		FrameBuffer = new Framebuffer();
		FrameBuffer.Init( ScreenWidth, ScreenHeight, this );
	}

	/// <summary>
	/// Runs every frame and sends the whole grid to the GPU, even if nothing changed. Only the
	/// Width by Height area is written, which leaves the extra row and column of each texture
	/// untouched.
	/// </summary>
	protected void DrawBuffer()
	{
		if( FrameBuffer != null )
		{
			CharCoordsTexture.SetPixels( 0, 0, FrameBuffer.Width, FrameBuffer.Height, FrameBuffer.CharCoords );
			CharCoordsTexture.Apply();

			ForegroundColorTexture.SetPixels( 0, 0, FrameBuffer.Width, FrameBuffer.Height, FrameBuffer.CharColor );
			ForegroundColorTexture.Apply();

			BGCharCoordsTexture.SetPixels( 0, 0, FrameBuffer.Width, FrameBuffer.Height, FrameBuffer.BGCharCoords );
			BGCharCoordsTexture.Apply();

			BackgroundColorTexture.SetPixels( 0, 0, FrameBuffer.Width, FrameBuffer.Height, FrameBuffer.BGCharColor );
			BackgroundColorTexture.Apply();
		}
	}

	protected virtual void FontInit()
	{
		XDocument doc = XDocument.Parse( FontDescription.text ); // load Bitmap Font file
		// The font description is read as bitmap-font XML in which each char element carries id,
		// x, y, width and height attributes. An element that lacks one of these makes Attribute
		// return null, so .Value throws.
		List<XElement> chars = doc.Descendants( "char" ).ToList(); // find all <char> elements
		float width = FontTexture.width, height = FontTexture.height;
		for( int i = 0; i < chars.Count; i++ )
		{
			XElement element = chars[i];

			int chx = 0, chy = 0, charcode = 0;
			// A value that will not parse leaves the result at 0, so that character maps to
			// position (0,0).
			int.TryParse( element.Attribute( "x" ).Value, out chx ); // parse x
			int.TryParse( element.Attribute( "y" ).Value, out chy ); // parse y
			int.TryParse( element.Attribute( "id" ).Value, out charcode ); // parse charcode
			char c = (char)charcode;

			// When ids repeat, the first entry is kept.
			if( !Charset.ContainsKey( c ) )
				Charset.Add( c, new Vector2( chx / width, chy / height ) ); // fill the Char => (x, y) dictionary

			// The cell size comes only from the last char element, so the font needs to be
			// monospaced for this to hold for every glyph.
			if( i == chars.Count - 1 ) // last char
			{
				int chwidth = 0, chheight = 0;
				int.TryParse( element.Attribute( "width" ).Value, out chwidth ); // parse char width
				CharWidth = chwidth;
				int.TryParse( element.Attribute( "height" ).Value, out chheight ); // parse char height
				CharHeight = chheight;
			}
		}
	}

	protected virtual void MaterialInit()
	{
		Material.SetFloat( "_ScreenWidth", ScreenWidth );
		Material.SetFloat( "_ScreenHeight", ScreenHeight );

		Material.SetTexture( "_FontTexture", FontTexture );
		Material.SetTexture( "_CoordsTexture", CharCoordsTexture );
		Material.SetTexture( "_BGCoordsTexture", BGCharCoordsTexture );
		Material.SetTexture( "_ForegroundColorTexture", ForegroundColorTexture );
		Material.SetTexture( "_BackgroundColorTexture", BackgroundColorTexture );

		Material.SetFloat( "_CharWidth", CharWidth );
		Material.SetFloat( "_CharHeight", CharHeight );
		Material.SetFloat( "_FontTexWidth", FontTexture.width );
		Material.SetFloat( "_FontTexHeight", FontTexture.height );
	}

	protected virtual void TextureInit( ref Texture2D texture, TextureFormat textureFormat )
	{
		// One texel per grid cell, plus one spare row and column. Point filtering and clamping
		// stop the shader from mixing neighbouring cells.
		texture = new Texture2D( ScreenWidth + 1, ScreenHeight + 1, textureFormat, false );
		texture.filterMode = FilterMode.Point;
		texture.wrapMode = TextureWrapMode.Clamp;
		texture.Apply();
	}

	protected Vector2 GetCharCoords( char c )
	{
		// Throws KeyNotFoundException for a character that is not in the font.
		return Charset[c];
	}

	/// <summary>
	/// Compares and hashes chars by their UTF-16 code unit.
	/// </summary>
	public class CharComparer : IEqualityComparer<char>
	{
		public bool Equals( char x, char y )
		{
			return x == y;
		}
		
		public int GetHashCode( char obj )
		{
			return (int)obj;
		}
	}

	/// <summary>
	/// Holds the grid as flat row-major arrays of Width*Height entries. Each character's atlas
	/// position is kept in the red and green channels of a Color so that it can be uploaded as a
	/// texture.
	/// </summary>
	public class Framebuffer
	{
		public int Width = 0;
		public int Height = 0;

		public char[] Char;
		public Color[] CharCoords;
		public Color[] CharColor;

		public char[] BGChar;
		public Color[] BGCharCoords;
		public Color[] BGCharColor;

		private AsciiText controller;

		public Framebuffer() : base() {}

		public void Init( int width, int height, AsciiText c )
		{
			Width = width;
			Height = height;

			int count = width * height;

			Char = new char[count];
			BGChar = new char[count];
			CharCoords = new Color[count];
			CharColor = new Color[count];
			BGCharCoords = new Color[count];
			BGCharColor = new Color[count];

			pixelProxy.Init( this );
			controller = c;
		}

		private Pixel pixelProxy = new Pixel();
		/// <summary>
		/// Returns one shared Pixel after pointing it at the index x + y*Width; for example, with
		/// Width 80, cell (3,2) is index 163. Every call reuses the same object, so a Pixel kept
		/// from an earlier call moves to the newest cell. No bounds check is done here.
		/// </summary>
		public Pixel this[int x, int y]
		{
			get
			{
				pixelProxy.index = x + y * Width;
				return pixelProxy;
			}
		}

		public class Pixel
		{
			private Framebuffer framebuffer;

			public int index = -1;

			public Pixel() : base() {}

			public char Char
			{
				get { return framebuffer.Char[index]; }
				set
				{
					framebuffer.Char[index] = value;

					Vector2 charCoords = Vector2.zero;
					// A character missing from the font leaves charCoords at zero, so it draws the
					// glyph at position (0,0).
					framebuffer.controller.Charset.TryGetValue( value, out charCoords );
					framebuffer.CharCoords[index].r = charCoords.x;
					framebuffer.CharCoords[index].g = charCoords.y;
				}
			}

			public Color ForegroundColor
			{
				get { return framebuffer.CharColor[index]; }
				set { framebuffer.CharColor[index] = value; }
			}

			public char BGChar
			{
				get { return framebuffer.BGChar[index]; }
				set
				{
					framebuffer.BGChar[index] = value;
					// Unlike Char, a character missing from the font throws KeyNotFoundException
					// here.
					var charCoords = framebuffer.controller.Charset[value];
					framebuffer.BGCharCoords[index].r = charCoords.x;
					framebuffer.BGCharCoords[index].g = charCoords.y;
				}
			}

			public Color BackgroundColor
			{
				get { return framebuffer.BGCharColor[index]; }
				set { framebuffer.BGCharColor[index] = value; }
			}

			public void Init( Framebuffer fb )
			{
				framebuffer = fb;
			}
		}

	}
}
