/*
 * Builds straight tunnel geometry between two grid positions from four textured quads: floor,
 * ceiling and two walls. CreateTunnel orders the endpoints so that minPos holds the smaller
 * coordinate, then works out half the tunnel's length along its axis. It builds the corner points
 * of both end faces around a local origin and places each quad at the midpoint of the endpoints
 * using DungeonTerrain.GetWorldPos_MiddleY. Create, CreateRoom and CreateIntersection have empty
 * bodies.
 */
using UnityEngine;

public class CreateDungeon {

	public static void Create () {

	}

	public static void CreateTunnel (Int3 fromPos, Int3 toPos, Texture floorTex = null, Texture ceilingTex = null, Texture wallTex = null) {		//chi co['the lam chieu ngang or chieu doc, ch khong the lam cheo day, ma` chieu toi la chuc ne`
		Int3 minPos;
		Int3 maxPos;
		// Equal x means the tunnel runs along z. Otherwise the else branch compares and uses only
		// x.
		if (fromPos.x == toPos.x) {
			if (fromPos.z < toPos.z) {
				minPos = fromPos;
				maxPos = toPos;
			} else {
				minPos = toPos;
				maxPos = fromPos;
			}
			// Example: from z 2 to z 6, minPos.z is 2 and maxPos.z drops to 5, so betweenPos_z =
			// (5 - 2)/2 * 5.1851845 ≈ 7.78. maxPos.z is then restored to 6 for the midpoint and
			// the texture scale.
			maxPos.z--;
			float betweenPos_z = (maxPos.z - minPos.z)/2f * 5.1851845f;
			maxPos.z++;
		
			// sideA holds the four corners of the end at -betweenPos_z, ordered bottom-left,
			// top-left, top-right, bottom-right. The x offset 2.5925922 is half of the 5.1851845
			// multiplier, and y spans ±2.0691814.
			Vector3[] sideA_v3 = new Vector3[4] {new Vector3(-2.5925922f, -2.0691814f, -betweenPos_z),
												 new Vector3(-2.5925922f, 2.0691814f, -betweenPos_z),
												 new Vector3(2.5925922f, 2.0691814f, -betweenPos_z),
												 new Vector3(2.5925922f, -2.0691814f, -betweenPos_z)};

			Vector3[] sideB_v3 = new Vector3[4] {new Vector3(-2.5925922f, -2.0691814f, betweenPos_z),
												 new Vector3(-2.5925922f, 2.0691814f, betweenPos_z),
												 new Vector3(2.5925922f, 2.0691814f, betweenPos_z),
												 new Vector3(2.5925922f, -2.0691814f, betweenPos_z)};

			// The floor joins the bottom corners of both ends, the ceiling joins the top corners,
			// and each wall joins one side's bottom and top corners. The points are relative to
			// the origin, so positioning each quad at the midpoint centres it between the
			// endpoints.
			CreateRect.Create(new Vector3[4] {sideA_v3[0], sideB_v3[0], sideB_v3[3], sideA_v3[3]}, floorTex).transform.position = DungeonTerrain.GetWorldPos_MiddleY((minPos + maxPos)/2f);
			// Each scale is set through CreateRect.tmpR straight after its Create call, so each
			// pair of lines stays together. The texture repeats (length - 1) times along the
			// tunnel: 6 - 2 - 1 = 3 in the example above.
			CreateRect.tmpR.material.mainTextureScale = new Vector2(1, (maxPos.z - minPos.z - 1));
			CreateRect.Create(new Vector3[4] {sideA_v3[2], sideB_v3[2], sideB_v3[1], sideA_v3[1]}, ceilingTex).transform.position = DungeonTerrain.GetWorldPos_MiddleY((minPos + maxPos)/2f);
			CreateRect.tmpR.material.mainTextureScale = new Vector2(1, (maxPos.z - minPos.z - 1));
			CreateRect.Create(new Vector3[4] {sideA_v3[0], sideA_v3[1], sideB_v3[1], sideB_v3[0]}, wallTex).transform.position = DungeonTerrain.GetWorldPos_MiddleY((minPos + maxPos)/2f);
			CreateRect.tmpR.material.mainTextureScale = new Vector2(1, (maxPos.z - minPos.z - 1));
			CreateRect.Create(new Vector3[4] {sideB_v3[3], sideB_v3[2], sideA_v3[2], sideA_v3[3]}, wallTex).transform.position = DungeonTerrain.GetWorldPos_MiddleY((minPos + maxPos)/2f);
			CreateRect.tmpR.material.mainTextureScale = new Vector2(1, (maxPos.z - minPos.z - 1));
		}
		else {
			// Example: from x 7 to x 3 swaps the endpoints, so min is 3 and max is 7. The
			// half-length is (6 - 3)/2 * 5.1851845 ≈ 7.78, and the texture scale is 7 - 3 - 1 = 3.
			if (fromPos.x < toPos.x) {
				minPos = fromPos;
				maxPos = toPos;
			} else {
				minPos = toPos;
				maxPos = fromPos;
			}
			
			maxPos.x--;
			float betweenPos_x = (maxPos.x - minPos.x)/2f * 5.1851845f;
			maxPos.x++;
			
			// Here the end faces sit at -/+betweenPos_x on x, and the corners spread across z
			// instead of x.
			Vector3[] sideA_v3 = new Vector3[4] {new Vector3(-betweenPos_x, -2.0691814f, 2.5925922f),
												 new Vector3(-betweenPos_x, 2.0691814f, 2.5925922f),
												 new Vector3(-betweenPos_x, 2.0691814f, -2.5925922f),
												 new Vector3(-betweenPos_x, -2.0691814f, -2.5925922f)};
			
			Vector3[] sideB_v3 = new Vector3[4] {new Vector3(betweenPos_x, -2.0691814f, 2.5925922f),
												 new Vector3( betweenPos_x, 2.0691814f, 2.5925922f),
												 new Vector3(betweenPos_x, 2.0691814f, -2.5925922f),
												 new Vector3(betweenPos_x, -2.0691814f, -2.5925922f)};
			
			CreateRect.Create(new Vector3[4] {sideA_v3[0], sideB_v3[0], sideB_v3[3], sideA_v3[3]}, floorTex).transform.position = DungeonTerrain.GetWorldPos_MiddleY((minPos + maxPos)/2f);
			CreateRect.tmpR.material.mainTextureScale = new Vector2(1, (maxPos.x - minPos.x - 1));
			CreateRect.Create(new Vector3[4] {sideA_v3[2], sideB_v3[2], sideB_v3[1], sideA_v3[1]}, ceilingTex).transform.position = DungeonTerrain.GetWorldPos_MiddleY((minPos + maxPos)/2f);
			CreateRect.tmpR.material.mainTextureScale = new Vector2(1, (maxPos.x - minPos.x - 1));
			CreateRect.Create(new Vector3[4] {sideA_v3[0], sideA_v3[1], sideB_v3[1], sideB_v3[0]}, wallTex).transform.position = DungeonTerrain.GetWorldPos_MiddleY((minPos + maxPos)/2f);
			CreateRect.tmpR.material.mainTextureScale = new Vector2(1, (maxPos.x - minPos.x - 1));
			CreateRect.Create(new Vector3[4] {sideB_v3[3], sideB_v3[2], sideA_v3[2], sideA_v3[3]}, wallTex).transform.position = DungeonTerrain.GetWorldPos_MiddleY((minPos + maxPos)/2f);
			CreateRect.tmpR.material.mainTextureScale = new Vector2(1, (maxPos.x - minPos.x - 1));
		}
	}

	public static void CreateRoom () {
	}

	public static void CreateIntersection (Int3 pos) {
	}
}
