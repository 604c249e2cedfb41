/*
 * Tests 2D overlap between game objects' hit shapes: circles, axis-aligned boxes centred on a
 * point, and rotated boxes. judge tries an object's main position and its flagged extra positions
 * against the other object's positions, and returns at the first hit. kasuriJudge tests the
 * player's separate kasuriBounding against another object's shape. Both pass through judgeInner,
 * which handles circle and box pairs with XNA BoundingSphere and BoundingBox, and rotated boxes
 * with its own geometry. The XNA shapes are static scratch values rewritten on every call, with Z
 * left at zero so every test stays flat.
 */
using System;

using Microsoft.Xna.Framework;

using drarira.game_object;

namespace drarira.bounding
{
	/// <summary>
	/// Extra hit position for an object; judge stops reading a list of these at the first entry
	/// whose flag is false, so used entries must come first.
	/// </summary>
	public class BoundingPos {
		public bool flag = false;
		public int x = 0;
		public int y = 0;
	}
	
	public class Bounding
	{
		/// <summary>
		/// Shape kinds stored in div; judgeInner returns false for NONE and for any pair of kinds
		/// it has no branch for.
		/// </summary>
		public const int NONE = 0;
		public const int CIRCLE = 1;
		public const int BOX = 2;
		public const int ROTATE_BOX = 3;
		
		public int div = NONE;
		/// <summary>
		/// Radius for CIRCLE; for ROTATE_BOX the same field holds the rotation angle in degrees.
		/// </summary>
		public float r = 0f;
		
		/// <summary>
		/// Full width and height of a box; judgeInner uses half of each by integer division, so w =
		/// 5 spans 2 either side of the centre.
		/// </summary>
		public int w = 0;
		public int h = 0;
		
		
		// ここに変数定義する
		static BoundingSphere sphere1 = new BoundingSphere(new Vector3(0.0f, 0.0f, 0.0f), 0.0f);
		static BoundingSphere sphere2 = new BoundingSphere(new Vector3(0.0f, 0.0f, 0.0f), 0.0f);
		static BoundingBox box1 = new BoundingBox(new Vector3(0.0f, 0.0f, 0.0f), new Vector3(0.0f, 0.0f, 0.0f));
		static BoundingBox box2 = new BoundingBox(new Vector3(0.0f, 0.0f, 0.0f), new Vector3(0.0f, 0.0f, 0.0f));
		
		
		// 当たり判定
		public static bool judge(GameObjectInfo o1, GameObjectInfo o2) {
			// Positions are shape centres; the two main positions are tried first.
			if (judgeInner(o1.bounding, o1.pos.X, o1.pos.Y, o2.bounding, o2.pos.X, o2.pos.Y)) {
				return true;
			}
			// Each flagged extra of o1 is tested against o2's main position and then against each
			// of o2's flagged extras.
			for (int i = 0; i < o1.boundingPos.Length; i++) {
				if (! o1.boundingPos[i].flag) {
					break;
				}
				if (judgeInner(o1.bounding, o1.boundingPos[i].x, o1.boundingPos[i].y, o2.bounding, o2.pos.X, o2.pos.Y)) {
					return true;
				}
				for (int j = 0; j < o2.boundingPos.Length; j++) {
					if (! o2.boundingPos[j].flag) {
						break;
					}
					if (judgeInner(o1.bounding, o1.boundingPos[i].x, o1.boundingPos[i].y, o2.bounding, o2.boundingPos[j].x, o2.boundingPos[j].y)) {
						return true;
					}
				}
			}
			// o2's extras against o1's main position; here unflagged entries are skipped instead
			// of ending the loop, and the arguments are swapped so o2's shape comes first.
			for (int j = 0; j < o2.boundingPos.Length; j++) {
				if (o2.boundingPos[j].flag) {
					if (judgeInner(o2.bounding, o2.boundingPos[j].x, o2.boundingPos[j].y, o1.bounding, o1.pos.X, o1.pos.Y)) {
						return true;
					}
				}
			}
			return false;
		}
		
		public static bool kasuriJudge(GameObjectInfo player, GameObjectInfo o) {
			return judgeInner(player.kasuriBounding, player.pos.X, player.pos.Y, o.bounding, o.pos.X, o.pos.Y);
		}
		
		private static bool judgeInner(Bounding b1, float x1, float y1, Bounding b2, float x2, float y2) {
			
			// If either shape is a rotated box, the other is treated as a circle of radius cb.r,
			// whatever its div.
			if (b1.div == ROTATE_BOX || b2.div == ROTATE_BOX) {
				Bounding rb, cb;
				float rbx, rby;
				float cbx, cby;
				if (b1.div == ROTATE_BOX) {
					rb = b1;
					rbx = x1;
					rby = y1;
					cb = b2;
					cbx = x2;
					cby = y2;
				}
				else {
					rb = b2;
					rbx = x2;
					rby = y2;
					cb = b1;
					cbx = x1;
					cby = y1;
				}
				
				// Corners come from rotating the half extents (±w/2, ±h/2) by the angle and adding
				// the centre; they run 0 to 3 around the box, so consecutive indices share an
				// edge.
				int rbw2 = rb.w / 2;
				int rbh2 = rb.h / 2;
				
				float r = MathHelper.ToRadians(rb.r);
				float cr = (float) Math.Cos(r);
				float sr = (float) Math.Sin(r);
				float[] x = new float[4];
				float[] y = new float[4];
				
				x[0] = -rbw2 * cr - rbh2 * sr + rbx;
				y[0] = -rbw2 * sr + rbh2 * cr + rby;

				x[1] = rbw2 * cr - rbh2 * sr + rbx;
				y[1] = rbw2 * sr + rbh2 * cr + rby;

				x[2] = rbw2 * cr - - rbh2 * sr + rbx;
				y[2] = rbw2 * sr + - rbh2 * cr + rby;

				x[3] = -rbw2 * cr - - rbh2 * sr + rbx;
				y[3] = -rbw2 * sr + - rbh2 * cr + rby;
				
				// between approach
				for (int j = 0; j < x.Length; j++) {
					// A hit if any corner lies strictly inside the circle.
					float dx = x[j] - cbx;
					float dy = y[j] - cby;
					if (dx * dx + dy * dy < cb.r * cb.r) {
						return true;
					}
				}
				
				// shagon approach
				float[] xx1 = new float[] { x[1], x[3] };
				// For j = 0 the edge runs from corner 1 to corner 0, for j = 1 from corner 3 to
				// corner 2; atan2 of the cross and dot products gives the angle from that edge to
				// the circle centre, and both angles must lie within 0 to 90 degrees.
				float[] yy1 = new float[] { y[1], y[3] };
				float[] xx2 = new float[] { x[0], x[2] };
				float[] yy2 = new float[] { y[0], y[2] };
				
				bool[] judgeFlag = new bool[2];
				for (int j = 0; j < 2; j++) {
					float x1x = xx2[j] - xx1[j];
					float x1y = yy2[j] - yy1[j];
					float x2x = cbx - xx1[j];
					float x2y = cby - yy1[j];
					float pp = x1x * x2y - x1y * x2x;
					float ip = x1x * x2x + x1y * x2y;
					float atan = (float) Math.Atan2(pp, ip);
					judgeFlag[j] = (0 <= atan && atan <= Math.PI / 2);
				}
				if (judgeFlag[0] && judgeFlag[1]) {
					return true;
				}
				
				// yaji
				for (int j = 0; j < 4; j++) {
					// Projects the centre onto each edge, clamps the parameter h to the segment
					// and hits if the nearest point is closer than the radius; a centre 3 units
					// from an edge's middle with r = 4 hits.
					float dx = x[(j+1)%4] - x[j];
					float dy = y[(j+1)%4] - y[j];
					float l = dx * dx + dy * dy;
					float dot = dx * (x[j] - cbx) + dy * (y[j] - cby);
					float h = - dot / l;
					if (h < 0) {
						h = 0;
					}
					else if (h > 1) {
						h = 1;
					}
					float p_x = x[j] + dx * h;
					float p_y = y[j] + dy * h;
					if (Math.Sqrt((cbx - p_x) * (cbx - p_x) + (cby - p_y) * (cby - p_y)) < cb.r) {
						return true;
					}
				}
				
				return false;
			}
			
			
			// Contains and Intersects both count as a hit, so one shape lying wholly inside the
			// other still collides; only Disjoint misses.
			if (b1.div == CIRCLE) {
				if (b2.div == CIRCLE) {
					sphere1.Center.X = x1;
					sphere1.Center.Y = y1;
					sphere1.Radius = b1.r;
					sphere2.Center.X = x2;
					sphere2.Center.Y = y2;
					sphere2.Radius = b2.r;
					ContainmentType judge = sphere1.Contains(sphere2);
					return judge == ContainmentType.Contains || judge == ContainmentType.Intersects;
				}
				else if (b2.div == BOX) {
					sphere1.Center.X = x1;
					sphere1.Center.Y = y1;
					sphere1.Radius = b1.r;
					box2.Min.X = x2 - b2.w / 2;
					box2.Min.Y = y2 - b2.h / 2;
					box2.Max.X = x2 + b2.w / 2;
					box2.Max.Y = y2 + b2.h / 2;
					ContainmentType judge = sphere1.Contains(box2);
					return judge == ContainmentType.Contains || judge == ContainmentType.Intersects;
				}
			}
			if (b1.div == BOX) {
				if (b2.div == CIRCLE) {
					box1.Min.X = x1 - b1.w / 2;
					box1.Min.Y = y1 - b1.h / 2;
					box1.Max.X = x1 + b1.w / 2;
					box1.Max.Y = y1 + b1.h / 2;
					sphere2.Center.X = x2;
					sphere2.Center.Y = y2;
					sphere2.Radius = b2.r;
					ContainmentType judge = box1.Contains(sphere2);
					return judge == ContainmentType.Contains || judge == ContainmentType.Intersects;
				}
				else if (b2.div == BOX) {
					box1.Min.X = x1 - b1.w / 2;
					box1.Min.Y = y1 - b1.h / 2;
					box1.Max.X = x1 + b1.w / 2;
					box1.Max.Y = y1 + b1.h / 2;
					box2.Min.X = x2 - b2.w / 2;
					box2.Min.Y = y2 - b2.h / 2;
					box2.Max.X = x2 + b2.w / 2;
					box2.Max.Y = y2 + b2.h / 2;
					ContainmentType judge = box1.Contains(box2);
					return judge == ContainmentType.Contains || judge == ContainmentType.Intersects;
				}
			}
			return false;
		}
	}
}
