/*
 * Draws 2D content in two ways. Images and bitmap-font text go through a SpriteBatch with a custom
 * effect in pixel coordinates. Particles go through a point-sprite path that sorts them into up to
 * 25 batches by texture and colour and draws each batch as textured quads with a second effect.
 * init must run first: it loads both effects, sets up a perspective camera, and unprojects the
 * screen corners to learn how pixels map onto the z=0 plane. Calls come in pairs: begin, draws,
 * end; and beginPointSprite, drawPointSprite, endPointSprite. SimpleGraphics draws lines and
 * rectangles by turning pixels straight into clip space.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using drarira.manager;
using drarira.game_object.image;

namespace drarira.graphics{
/**********************************************************************
*
*	Sprite3D
*
**********************************************************************/
	public class Sprite3D
	{
		public const int LEFT = 0;
		public const int CENTER = 1;
		public const int RIGHT = 2;

		private static SpriteBatch spriteBatch;
		private static Effect effect;
		private static EffectParameter viewportSizeParam;
		private static EffectParameter texSizeParam;
		private static EffectParameter transParam;
		private static Effect pointSpritesEffect;
		private static EffectParameter pointSpritesTexParam;
		private static EffectParameter pointSpritesColorParam;
		private static VertexDeclaration pointSpriteVertexDecl;
		/// <summary>
		/// 25 point batches; each stores positions and sizes, with one texture and one colour
		/// shared by the whole batch.
		/// </summary>
		private static VertexPositionSizeColor[][] pointSpriteList = new VertexPositionSizeColor[25][];
		private static Texture2D[] pointSpriteTexList = new Texture2D[25];
		private static Color[] pointSpriteColorList = new Color[25];
		/// <summary>
		/// Number of points in each batch. Batches fill in order, so the first zero marks the end
		/// of the batches in use.
		/// </summary>
		private static int[] listCnt = new int[25];

		private static Matrix matProj, matView;
		private static float originX, originY, originW, originH;
		private static float pixelX, pixelY;
		
		/**********************************************************
		*	初期化
		**********************************************************/
		public static void init(){
			spriteBatch = new SpriteBatch(GameManager.graphicsDevice);
			effect = GameManager.masterContent.Load<Effect>("SpriteBatchEffect");
			viewportSizeParam = effect.Parameters["ViewportSize"];
			texSizeParam = effect.Parameters["TextureSize"];
			transParam = effect.Parameters["MatrixTransform"];

			// A camera at z=10 with a depth range of 1 to 10 puts the far plane exactly on z=0,
			// where the point sprites are placed.
			matView = Matrix.CreateLookAt(
				new Vector3(0.0f, 0.0f, 10.0f),
				Vector3.Zero,
				Vector3.Up);

			matProj = Matrix.CreatePerspectiveFieldOfView(
				MathHelper.ToRadians(45.0f),
				GameManager.screenWidth / GameManager.screenHeight,
				1.0f, 10.0f);

			// Unprojecting the top-left and bottom-right pixels at depth 1, the far plane, gives
			// the world corners of the screen on z=0.
			Vector3 v0 = GameManager.graphicsDevice.Viewport.Unproject(
				new Vector3(0, 0, 1), matProj, matView, Matrix.Identity);
			Vector3 v1 = GameManager.graphicsDevice.Viewport.Unproject(
				new Vector3(GameManager.screenWidth, GameManager.screenHeight, 1),
				matProj, matView, Matrix.Identity);
			
			// Y is negated so that originY grows downward like screen y; originH works out to v0.Y
			// - v1.Y, the world height of the screen.
			originX = v0.X;
			originY = -v0.Y;
			originW = v1.X - originX;
			originH = -originY - v1.Y;

			// World units per screen pixel, used to place points and to size their quads.
			pixelX = originW / GameManager.screenWidth;
			pixelY = originH / GameManager.screenHeight;

			// シェーダー読込み
			pointSpritesEffect = GameManager.masterContent.Load<Effect>("PointSprites");
			pointSpritesTexParam = pointSpritesEffect.Parameters["SpriteTexture"];
			pointSpritesColorParam = pointSpritesEffect.Parameters["color"];
			// The camera never changes after this, so the view-projection matrix is set only once.
			pointSpritesEffect.Parameters["WVPMatrix"].SetValue(Matrix.Identity * matView * matProj);

			//頂点定義　ポイントスプライト用
			pointSpriteVertexDecl = new VertexDeclaration(VertexPositionSizeColor.VertexElements);
			
			for(int i=0;i<pointSpriteList.Length;i++){
				// Each batch can hold 25000 points.
				pointSpriteList[i] = new VertexPositionSizeColor[2500 * 10];
			}
			// MonoGame has no point sprites, so each point is drawn as a quad of two triangles.
			pointSpriteQuads = new VertexPositionColorTexture[2500 * 10 * 6];
		}

		/// <summary>
		/// One vertex buffer shared by all batches, six vertices per point; it is refilled for each
		/// batch just before that batch is drawn.
		/// </summary>
		private static VertexPositionColorTexture[] pointSpriteQuads;
		/// <summary>
		/// Two triangles covering a unit square centred on the point; adding 0.5 turns each corner
		/// into a texture coordinate from 0 to 1.
		/// </summary>
		private static readonly Vector2[] quadCorners = new Vector2[]{
			new Vector2(-0.5f, -0.5f), new Vector2(0.5f, -0.5f), new Vector2(0.5f, 0.5f),
			new Vector2(-0.5f, -0.5f), new Vector2(0.5f, 0.5f), new Vector2(-0.5f, 0.5f)
		};

		// Expands the points of batch i into quads of PointSize pixels and returns their count.
		private static int buildQuads(int i){
			// Each corner is pushed out by PointSize pixels converted to world units. Y is
			// subtracted because world Y points up, so the corner with texture v=1 lands lower on
			// screen.
			for(int p = 0; p < listCnt[i]; p++){
				VertexPositionSizeColor v = pointSpriteList[i][p];
				for(int c = 0; c < 6; c++){
					// The vertex colour stays white because the batch colour is supplied through
					// the effect parameter.
					pointSpriteQuads[p * 6 + c] = new VertexPositionColorTexture(
						new Vector3(v.Position.X + quadCorners[c].X * v.PointSize * pixelX,
							v.Position.Y - quadCorners[c].Y * v.PointSize * pixelY, 0f),
						Color.White, quadCorners[c] + new Vector2(0.5f, 0.5f));
				}
			}
			// Counts triangles, two per point, as DrawUserPrimitives expects: 100 points give 200
			// triangles drawn from 600 vertices.
			return listCnt[i] * 2;
		}

		/**********************************************************
		*	Beginメソッド
		**********************************************************/
		public static void begin(bool alpha){
			// The orthographic matrix maps pixel (0,0) to the top-left corner with y pointing
			// down, so the draw calls can use screen pixels.
			viewportSizeParam.SetValue(
				new Vector2(GameManager.screenWidth, GameManager.screenHeight));
			transParam.SetValue(Matrix.CreateOrthographicOffCenter(0, GameManager.screenWidth, GameManager.screenHeight, 0, 0, 1));
			// The effect is handed to the batch, which applies it when the deferred batch is flushed.
			if(alpha){
				// With alpha, sprites blend by their straight alpha; without it, they overwrite
				// what is under them.
				spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.NonPremultiplied, null, null, null, effect);
			}else{
				spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.Opaque, null, null, null, effect);
			}
		}

		public static void end(){
			spriteBatch.End();
			// Depth and blending are reset because SpriteBatch leaves its states on the device.
			GameManager.graphicsDevice.DepthStencilState = DepthStencilState.Default;
			GameManager.graphicsDevice.BlendState = BlendState.Opaque;
		}

		/**********************************************************
		*	ピクセル単位の描画メソッド
		**********************************************************/
		public static void drawImage(Texture2D tex, float x, float y,
			float sx, float sy, float sw, float sh,
			byte r, byte g, byte b, byte a,
			float rotX, float rotY, float rotZ, float scaleX, float scaleY){

			// The deferred batch is drawn with the texture size set when it is flushed, so the sprites
			// queued with another size are drawn first, and the batch goes on with the state that
			// End left on the device.
			Vector2 texSize = new Vector2(tex.Width, tex.Height);
			if(texSize != texSizeParam.GetValueVector2()){
				spriteBatch.End();
				texSizeParam.SetValue(texSize);
				spriteBatch.Begin(SpriteSortMode.Deferred, GameManager.graphicsDevice.BlendState, null, null, null, effect);
			}
			// The origin is the centre of the source rectangle, so x,y is where the sprite's
			// centre lands, and rotation and scaling happen around that centre.
			spriteBatch.Draw(tex, new Vector2(x, y),
				new Rectangle((int)sx, (int)sy, (int)sw, (int)sh), new Color(r, g, b, a),
				rotZ,
				new Vector2(sw/2, sh/2),
				new Vector2(scaleX, scaleY), SpriteEffects.None, 0.0f);
		}

		/**********************************************************
		*	文字列描画
		**********************************************************/
		public static void drawString(String msg, float x, float y,
				byte r, byte g, byte b, byte a, float scale, int anchor){
			//	ピクセル計算
			float fontWidth = GameImageSourceMap.master.get( "font_A" ).width * scale;
			// Every glyph takes the width of font_A times scale. Example: width 8, scale 2, "AB"
			// centred at 100 gives fontWidth 16 and stringWidth 32, with glyph centres at 92 and
			// 108.
			float stringWidth = fontWidth * msg.Length;
			
			for(int i=0;i<msg.Length;i++){
				// Spaces are not drawn but still take up a cell, because the position comes from
				// the index i.
				if(msg[i] != ' '){
					// Each character is looked up under the key "font_" followed by that
					// character.
					GameImageSource src = GameImageSourceMap.master.get( "font_" + msg[i] );
					
					// An anchor other than the three constants leaves the glyph centred at x 0
					// plus nothing.
					float fAnchor = 0;
					if(anchor == LEFT){
						fAnchor = x + fontWidth / 2 + fontWidth * i;
					}else if(anchor == CENTER){
						fAnchor = x - stringWidth / 2 + fontWidth / 2 + fontWidth * i;
					}else if(anchor == RIGHT){
						fAnchor = x - stringWidth + fontWidth / 2 + fontWidth * i;
					}
					
					drawImage(src.image, fAnchor, y,
						src.srcRect.Value.X, src.srcRect.Value.Y,
						src.srcRect.Value.Width, src.srcRect.Value.Height,
						r, g, b, a,
						0,0,0,scale, scale);
				}
			}
		}
		
		//	文字列描画(オーバーライド)
		public static void drawString(String msg, float x, float y, int anchor){
			drawString(msg, x, y, 255, 255, 255, 255, 1.0f, anchor);
		}
		
		//	桁揃えで整数描画
		public static void drawFixNumber(long num, int size,
				float x, float y, int anchor){
			// Pads with zeros to size digits: 42 with size 5 prints "00042", and a longer number
			// prints in full.
			drawString(string.Format( "{0:D" + size + "}", num ), x, y, anchor);
		}

		/**********************************************************
		*	PointSprite
		**********************************************************/

		public static void beginPointSprite() {
			// Counts are reset every frame, so the batches are rebuilt from scratch each time.
			for (int i = 0; i < listCnt.Length; i++) {
				listCnt[i] = 0;
			}
			// Uses additive blending, depth testing without depth writes, and no culling, so the
			// quads are drawn whichever way they face.
			GameManager.graphicsDevice.BlendState = BlendState.Additive;
			GameManager.graphicsDevice.DepthStencilState = DepthStencilState.DepthRead;
			GameManager.graphicsDevice.RasterizerState = RasterizerState.CullNone;
		}

		public static void endPointSprite() {
			for (int i = 0; i < listCnt.Length; i++) {
				// Stopping at the first empty batch is enough because drawPointSprite fills
				// batches in order.
				if (listCnt[i] <= 0) {
					break;
				}

				// The batch colour is passed as values from 0 to 1, so 255 becomes 1.0.
				pointSpritesColorParam.SetValue(
						new Vector4(
						pointSpriteColorList[i].R / 255.0f,
						pointSpriteColorList[i].G / 255.0f,
						pointSpriteColorList[i].B / 255.0f,
						0.0f
					)
				);

				pointSpritesTexParam.SetValue(pointSpriteTexList[i]);
				// The pass is applied before buildQuads refills the shared buffer and the draw
				// uses it, so each batch is drawn before the next one overwrites the buffer.
				pointSpritesEffect.CurrentTechnique.Passes[0].Apply();
				GameManager.graphicsDevice.DrawUserPrimitives<VertexPositionColorTexture>
					(PrimitiveType.TriangleList, pointSpriteQuads, 0, buildQuads(i));
			}
			// Puts depth back to the default and leaves blending as non-premultiplied alpha for
			// the sprite drawing that follows.
			GameManager.graphicsDevice.DepthStencilState = DepthStencilState.Default;
			GameManager.graphicsDevice.BlendState = BlendState.NonPremultiplied;
			// Drops the texture references so the lists hold no textures between frames.
			for (int i = 0; i < pointSpriteTexList.Length; i++) {
				pointSpriteTexList[i] = null;
			}
		}

		/// <summary>
		/// The point goes into the first batch that is empty or already uses the same texture and
		/// RGB. Once 25 different combinations exist, any other combination is not stored.
		/// </summary>
		public static void drawPointSprite(Texture2D tex, float x, float y, float size, byte r, byte g, byte b) {
			for(int j=0;j<pointSpriteTexList.Length;j++){
				if (listCnt[j] == 0 || (pointSpriteTexList[j] == tex 
						&& pointSpriteColorList[j].R == r
						&& pointSpriteColorList[j].G == g
						&& pointSpriteColorList[j].B == b)) {
					// Converts pixels to world coordinates on z=0: x becomes originX plus x times
					// pixelX, and y is flipped the same way as in init.
					pointSpriteList[j][listCnt[j]].Position.X = originX + x * pixelX;
					pointSpriteList[j][listCnt[j]].Position.Y = -(originY + y * pixelY);
					pointSpriteList[j][listCnt[j]].Position.Z = 0f;
					pointSpriteList[j][listCnt[j]].PointSize = size;
					pointSpriteColorList[j] = new Color(r, g, b, (byte)255);
					pointSpriteTexList[j] = tex;
					listCnt[j]++;
					break;
				}
			}
		}
		
		/**********************************************************
		*	ピクセル単位拡大描画メソッド
		**********************************************************/
		public static void drawImage(Texture2D tex, float x, float y,
			float sx, float sy, float sw, float sh,
			byte a,
			float rotZ, float scaleX, float scaleY){
			
			drawImage(tex, x, y, sx, sy, sw, sh,
				255,255,255,a, 0,0, rotZ, scaleX, scaleY);
		}

		public static void drawImage(Texture2D tex, float x, float y,
				byte a, float rotZ, float scaleX, float scaleY){
			
			// Draws the whole texture, untinted, with the given alpha, rotation and scale.
			drawImage(tex, x, y, 0, 0, tex.Width, tex.Height,
				255,255,255,a, 0,0, rotZ, scaleX, scaleY);
		}

		/**********************************************************
		*	ピクセル単位描画メソッド(オーバーライド)
		**********************************************************/
		public static void drawImage(Texture2D tex, float x, float y){
			// Draws the whole texture fully opaque, with no rotation and at its own size.
			drawImage(tex, x, y, 0, 0, tex.Width, tex.Height,
				255,255,255,255, 0,0, 0, 1, 1);
		}
	}

/**********************************************************************
*
*	SimpleGraphics
*
**********************************************************************/
	public class SimpleGraphics {
		
		private static BasicEffect effect;
		private static VertexDeclaration vd;
		private static Color color;
		private static EffectPass pass;
		
		/**********************************************************
		*	初期化メソッド
		**********************************************************/
		public static void init(){
			// The matrices of a new BasicEffect start as identity, so the vertices below are
			// already in clip space.
			effect = new BasicEffect(GameManager.graphicsDevice);
			effect.VertexColorEnabled = true;
			vd = VertexPositionColor.VertexDeclaration;
			// Blue is the drawing colour until setColor is called.
			color = new Color(0, 0, 255);
		}
		
		/**********************************************************
		*	色設定メソッド
		**********************************************************/
		public static void setColor(Color color){
			SimpleGraphics.color = color;
		}
		
		/**********************************************************
		*	開始処理
		**********************************************************/
		public static void begin() {
			// Only the first pass is applied and kept; the draw calls below rely on it still being
			// active on the device.
			foreach(EffectPass p in effect.CurrentTechnique.Passes){
				pass = p;
				p.Apply();
				break;
			}
		}

		/**********************************************************
		*	終了処理
		**********************************************************/
		public static void end() {
		}
		
		/**********************************************************
		*	線描画
		**********************************************************/
		public static void drawLine(float x0, float y0, float x1, float y1) {
			// Pixels map to clip space by x/w - 1 and 1 - y/h: on a 640-wide screen, x 320 becomes
			// 0, and y is flipped so that down is negative.
			float w = GameManager.screenWidth / 2f;
			float h = GameManager.screenHeight / 2f;
			
			VertexPositionColor[] vertex = new VertexPositionColor[2];

			vertex[0] = new VertexPositionColor(
					new Vector3(-1f + x0 / w, 1f - y0 / h, 0f), color);
			vertex[1] = new VertexPositionColor(
					new Vector3(-1f + x1 / w, 1f - y1 / h, 0f), color);
			GameManager.graphicsDevice.DrawUserPrimitives<VertexPositionColor>(
						PrimitiveType.LineList, vertex, 0, 1);
		}

		/**********************************************************
		*	四角形輪郭描画メソッド
		**********************************************************/
		public static void drawRect(float x, float y, float w, float h) {
			float fx = GameManager.screenWidth / 2f;
			float fy = GameManager.screenHeight / 2f;
			
			// The fifth vertex repeats the first, so the strip of four lines closes the outline.
			VertexPositionColor[] vertex = new VertexPositionColor[5];

			vertex[0] = new VertexPositionColor(
					new Vector3(-1f + x / fx, 1f - y / fy, 0f), color);
			vertex[1] = new VertexPositionColor(
					new Vector3(-1f + (x + w) / fx, 1f - y / fy, 0f), color);
			vertex[2] = new VertexPositionColor(
					new Vector3(-1f + (x + w) / fx, 1f - (y + h) / fy, 0f), color);
			vertex[3] = new VertexPositionColor(
					new Vector3(-1f + x / fx, 1f - (y + h) / fy, 0f), color);
			vertex[4] = new VertexPositionColor(
					new Vector3(-1f + x / fx, 1f - y / fy, 0f), color);
			GameManager.graphicsDevice.DrawUserPrimitives<VertexPositionColor>(
						PrimitiveType.LineStrip, vertex, 0, 4);
		}
		
		/**********************************************************
		*	四角形描画メソッド
		**********************************************************/
		public static void fillRect(float x, float y, float w, float h) {
			float fx = GameManager.screenWidth / 2f;
			float fy = GameManager.screenHeight / 2f;
			
			// Two triangles that share the diagonal from the top-left to the bottom-right corner.
			VertexPositionColor[] vertex = new VertexPositionColor[6];

			vertex[0] = new VertexPositionColor(
					new Vector3(-1f + x / fx, 1f - y / fy, 0f), color);
			vertex[1] = new VertexPositionColor(
					new Vector3(-1f + (x + w) / fx, 1f - y / fy, 0f), color);
			vertex[2] = new VertexPositionColor(
					new Vector3(-1f + (x + w) / fx, 1f - (y + h) / fy, 0f), color);
			vertex[3] = new VertexPositionColor(
					new Vector3(-1f + x / fx, 1f - y / fy, 0f), color);
			vertex[4] = new VertexPositionColor(
					new Vector3(-1f + (x + w) / fx, 1f - (y + h) / fy, 0f), color);
			vertex[5] = new VertexPositionColor(
					new Vector3(-1f + x / fx, 1f - (y + h) / fy, 0f), color);
			GameManager.graphicsDevice.DrawUserPrimitives<VertexPositionColor>(
						PrimitiveType.TriangleList, vertex, 0, 2);
		}
	}
	
	/// <summary>
	/// One stored point: position, size in pixels, and colour, in that memory order.
	/// </summary>
	public struct VertexPositionSizeColor : IVertexType {
		public Vector3 Position;
		public float PointSize;
		public Microsoft.Xna.Framework.Color Color;
		
		public VertexPositionSizeColor(Vector3 position, float size, Microsoft.Xna.Framework.Color color) {
			this.Position = position;
			this.PointSize = size;
			this.Color = color;
		}
		
		/// <summary>
		/// The byte offsets 0, 12 and 16 follow the order of the fields above: three floats, one
		/// float, then a four-byte colour.
		/// </summary>
		public static readonly VertexElement[] VertexElements =
			new VertexElement[]{
				new VertexElement(0, VertexElementFormat.Vector3, VertexElementUsage.Position, 0),
				new VertexElement(sizeof(float) * 3, VertexElementFormat.Single, VertexElementUsage.PointSize, 0),
				new VertexElement(sizeof(float) * 4, VertexElementFormat.Color, VertexElementUsage.Color, 0)
			};

		/// <summary>
		/// A new declaration is built from VertexElements on every access.
		/// </summary>
		VertexDeclaration IVertexType.VertexDeclaration { get { return new VertexDeclaration(VertexElements); } }

		/// <summary>
		/// 12 + 4 + 4 = 20 bytes, counting the colour as the size of an int.
		/// </summary>
		public static readonly int SizeInBytes = sizeof(float) * 3 + sizeof(float) * 1 + sizeof(int) * 1;
	}

}
