/*
 * Static helpers that cut a textured quad into smaller quads and reshape mesh vertices and UVs.
 * The Split variants read the source quad's corners from vertices and UVs 0 to 3, treated as
 * lower-left, upper-left, upper-right and lower-right. They build new corner points with matching
 * UVs and pass each piece to CreateRect.Create in that same corner order. Every piece comes back
 * as a Transform placed at the source's position, not parented to it. The remaining helpers edit a
 * mesh in place by copying its vertex or UV array, changing it and assigning it back.
 */
using UnityEngine;

public class ModifyMesh : MonoBehaviour {
	
	/// <summary>
	/// Cuts the quad into four pieces around one random interior point, with one random cut point
	/// on each edge. Each of the five new points uses a single random fraction for both its
	/// position and its UV, and each sits at z = -1. The source needs at least four vertices and
	/// four UVs.
	/// </summary>
	public static Transform[] Split(Transform t){
		Mesh mesh=t.GetComponent<MeshFilter>().mesh;
		Texture texture=t.renderer.material.mainTexture;
		
		float topYWorld=mesh.vertices[2].y;
		float bottomYWorld=mesh.vertices[0].y;
		float leftXWorld=mesh.vertices[0].x;
		float rightXWorld=mesh.vertices[2].x;
		
		float widthXWorld=rightXWorld-leftXWorld;
		float heightYWorld=topYWorld-bottomYWorld;
		
		float topYUV=mesh.uv[2].y;
		float bottomYUV=mesh.uv[0].y;
		float leftXUV=mesh.uv[0].x;
		float rightXUV=mesh.uv[2].x;
		
		float widthXUV=rightXUV-leftXUV;
		float heightYUV=topYUV-bottomYUV;
		
		// Fractions lie in [-0.3, 0.3]; per1 scales width and per2 scales height. For a quad 2
		// units wide, per1 = 0.25 puts the interior point at x = 0.5 and its UV x at 0.75 of the
		// UV width.
		float per1=Random.Range(-0.3f,0.3f);
		float per2=Random.Range(-0.3f,0.3f);
		
		Vector3 worldPos1=new Vector3(widthXWorld*per1,heightYWorld*per2,-1);
		Vector2 uv1=new Vector2(widthXUV*per1+(widthXUV/2),heightYUV*per2+(heightYUV/2));
		
		// Top and bottom points reuse per1 as a fresh horizontal fraction and keep their edge's y,
		// so they stay on the edge. Left and right points do the same with per2 for y.
		per1=Random.Range(-0.3f,0.3f);
		Vector3 worldPos2=new Vector3(widthXWorld*per1,topYWorld,-1);
		Vector2 uv2=new Vector2(widthXUV*per1+(widthXUV/2),topYUV);
		
		per1=Random.Range(-0.3f,0.3f);
		Vector3 worldPos3=new Vector3(widthXWorld*per1,bottomYWorld,-1);
		Vector2 uv3=new Vector2(widthXUV*per1+(widthXUV/2),bottomYUV);
		
		per2=Random.Range(-0.3f,0.3f);
		Vector3 worldPos4=new Vector3(leftXWorld,heightYWorld*per2,-1);
		Vector2 uv4=new Vector2(leftXUV,heightYUV*per2+(heightYUV/2));
		
		per2=Random.Range(-0.3f,0.3f);
		Vector3 worldPos5=new Vector3(rightXWorld,heightYWorld*per2,-1);
		Vector2 uv5=new Vector2(rightXUV,heightYUV*per2+(heightYUV/2));
		
		Transform[] ts=new Transform[4];
		
		// Pieces run lower-left, upper-left, upper-right, lower-right, and each lists its corners
		// in the source's order. All four share the interior point, so neighbouring pieces meet
		// exactly.
		GameObject newGO=CreateRect.Create(new Vector3[]{mesh.vertices[0],worldPos4,worldPos1,worldPos3},texture,
		                                   new Vector2[]{mesh.uv[0],uv4,uv1,uv3});
		ts[0]=newGO.transform;
		newGO=CreateRect.Create(new Vector3[]{worldPos4,mesh.vertices[1],worldPos2,worldPos1},texture,
		                        new Vector2[]{uv4,mesh.uv[1],uv2,uv1});
		ts[1]=newGO.transform;
		newGO=CreateRect.Create(new Vector3[]{worldPos1,worldPos2,mesh.vertices[2],worldPos5},texture,
		                        new Vector2[]{uv1,uv2,mesh.uv[2],uv5});
		ts[2]=newGO.transform;
		newGO=CreateRect.Create(new Vector3[]{worldPos3,worldPos1,worldPos5,mesh.vertices[3]},texture,
		                        new Vector2[]{uv3,uv1,uv5,mesh.uv[3]});
		ts[3]=newGO.transform;
		
		// The vertices were copied from the source mesh's local coordinates, so giving each piece
		// the source's position offsets them the same way.
		for(int i=0;i<4;i++){
			ts[i].position=t.position;
		}
		
		return ts;
	}
	
	/// <summary>
	/// Cuts the quad into a numRow by numCol grid whose inner grid lines are randomly bent. A
	/// non-null uv replaces the source UV rectangle, read as x = left, y = bottom, z = width, w =
	/// height. A non-null material goes to every piece in place of the source's main texture.
	/// </summary>
	public static Transform[] Split(Transform t,int numRow,int numCol,Material material=null,Float4 uv=null){
		Mesh mesh=t.GetComponent<MeshFilter>().mesh;
		
		float topYWorld=mesh.vertices[2].y;
		float bottomYWorld=mesh.vertices[0].y;
		float leftXWorld=mesh.vertices[0].x;
		float rightXWorld=mesh.vertices[2].x;
		
		float widthXWorld=rightXWorld-leftXWorld;
		float heightYWorld=topYWorld-bottomYWorld;
		
		float topYUV;
		float bottomYUV;
		float leftXUV;
		float rightXUV;
		if(uv==null){
			topYUV=mesh.uv[2].y;
			bottomYUV=mesh.uv[0].y;
			leftXUV=mesh.uv[0].x;
			rightXUV=mesh.uv[2].x;
		}else{
			topYUV=uv.y+uv.w;
			bottomYUV=uv.y;
			leftXUV=uv.x;
			rightXUV=uv.x+uv.z;
		}
		
		float widthXUV=rightXUV-leftXUV;
		float heightYUV=topYUV-bottomYUV;
		
		// For example, a width of 3 with numCol = 3 gives 1-unit blocks, and a 0..1 UV width gives
		// UV blocks of 1/3.
		float blockWidthWorld=widthXWorld/numCol;
		float blockHeightWorld=heightYWorld/numRow;
		float blockWidthUV=widthXUV/numCol;
		float blockHeightUV=heightYUV/numRow;
		
		// Grid points are stored column by column: the point in column i and row j sits at index
		// i*(numRow+1)+j. With numRow = 2 and numCol = 3 there are 12 points.
		Vector3[] verts=new Vector3[(numRow+1)*(numCol+1)];
		Vector2[] uvs=new Vector2[(numRow+1)*(numCol+1)];
		
		
		int cter=0;
		
		// Corners copy the source vertices with z lowered by 1, edge points move only along their
		// edge, and interior points move on both axes. Each shift is at most 40% of a block.
		// Neighbouring points a block apart therefore stay at least 0.2 block apart, so every cell
		// keeps its left-right and bottom-top corner order.
		for(int i=0;i<numCol+1;i++){
			for(int j=0;j<numRow+1;j++){
				if(i==0){
					if(j==0){
						verts[cter]=mesh.vertices[0];
						verts[cter].z-=1;
						uvs[cter++]=new Vector2(leftXUV,bottomYUV);
					}else if(j==numRow){
						verts[cter]=mesh.vertices[1];
						verts[cter].z-=1;
						uvs[cter++]=new Vector2(leftXUV,topYUV);
					}else{
						// The same fraction shifts the point and its UV, so pieces that share this
						// point sample the same texture coordinate there.
						float per1=Random.Range(-0.4f,0.4f);
						verts[cter]=new Vector3(leftXWorld,bottomYWorld+blockHeightWorld*j+per1*blockHeightWorld,-1);
						uvs[cter++]=new Vector2(leftXUV,bottomYUV+blockHeightUV*j+per1*blockHeightUV);
					}
				}else if(i==numCol){
					if(j==0){
						verts[cter]=mesh.vertices[3];
						verts[cter].z-=1;
						uvs[cter++]=new Vector2(rightXUV,bottomYUV);
					}else if(j==numRow){
						verts[cter]=mesh.vertices[2];
						verts[cter].z-=1;
						uvs[cter++]=new Vector2(rightXUV,topYUV);
					}else{
						float per1=Random.Range(-0.4f,0.4f);
						verts[cter]=new Vector3(rightXWorld,bottomYWorld+blockHeightWorld*j+per1*blockHeightWorld,-1);
						uvs[cter++]=new Vector2(rightXUV,bottomYUV+blockHeightUV*j+per1*blockHeightUV);
					}
				}else{
					if(j==0){
						float per1=Random.Range(-0.4f,0.4f);
						verts[cter]=new Vector3(leftXWorld+blockWidthWorld*i+per1*blockWidthWorld,bottomYWorld,-1);
						uvs[cter++]=new Vector2(leftXUV+blockWidthUV*i+per1*blockWidthUV,bottomYUV);
					}else if(j==numRow){
						float per1=Random.Range(-0.4f,0.4f);
						verts[cter]=new Vector3(leftXWorld+blockWidthWorld*i+per1*blockWidthWorld,topYWorld,-1);
						uvs[cter++]=new Vector2(leftXUV+blockWidthUV*i+per1*blockWidthUV,topYUV);
					}else{
						float per1=Random.Range(-0.4f,0.4f);
						float per2=Random.Range(-0.4f,0.4f);
						verts[cter]=new Vector3(leftXWorld+blockWidthWorld*i+per1*blockWidthWorld,bottomYWorld+blockHeightWorld*j+per2*blockHeightWorld,-1);
						uvs[cter++]=new Vector2(leftXUV+blockWidthUV*i+per1*blockWidthUV,bottomYUV+blockHeightUV*j+per2*blockHeightUV);
					}
				}
			}
		}
		
		// Cell (i, j) takes two points from column i and two from column i+1. For numRow = 2, cell
		// (1, 0) uses points 3, 4, 7 and 6, which are its lower-left, upper-left, upper-right and
		// lower-right corners.
		Transform[] ts=new Transform[numRow*numCol];
		cter=0;
		if(material==null){
			
			
			Texture texture=t.renderer.material.mainTexture;
			for(int i=0;i<numCol;i++){
				for(int j=0;j<numRow;j++){
					GameObject newGO=CreateRect.Create(new Vector3[]{verts[i*(numRow+1)+j],verts[i*(numRow+1)+j+1],verts[(i+1)*(numRow+1)+j+1],verts[(i+1)*(numRow+1)+j]},texture,
					                                   new Vector2[]{uvs[i*(numRow+1)+j],uvs[i*(numRow+1)+j+1],uvs[(i+1)*(numRow+1)+j+1],uvs[(i+1)*(numRow+1)+j]});
					ts[cter++]=newGO.transform;
				}
			}
		}else{
			
			for(int i=0;i<numCol;i++){
				for(int j=0;j<numRow;j++){
					GameObject newGO=CreateRect.Create(new Vector3[]{verts[i*(numRow+1)+j],verts[i*(numRow+1)+j+1],verts[(i+1)*(numRow+1)+j+1],verts[(i+1)*(numRow+1)+j]},material,
					                                   new Vector2[]{uvs[i*(numRow+1)+j],uvs[i*(numRow+1)+j+1],uvs[(i+1)*(numRow+1)+j+1],uvs[(i+1)*(numRow+1)+j]});
					ts[cter++]=newGO.transform;
				}
			}
		}
		
		
		
		for(int i=0;i<ts.Length;i++){
			ts[i].position=t.position;
		}
		
		return ts;
	}
	
	/// <summary>
	/// Cuts the quad into an even numRow by numCol grid with no random shift. Corner UVs come from
	/// the source. Inner UV steps are fixed fractions of the whole 0..1 texture, whatever the
	/// source UV span: with numCol = 4, the inner columns sit at UV x = left + 0.25, 0.5 and 0.75.
	/// </summary>
	public static Transform[] SplitToSquare(Transform t,int numRow,int numCol){
		Mesh mesh=t.GetComponent<MeshFilter>().mesh;
		Texture texture=t.renderer.material.mainTexture;
		
		float topYWorld=mesh.vertices[2].y;
		float bottomYWorld=mesh.vertices[0].y;
		float leftXWorld=mesh.vertices[0].x;
		float rightXWorld=mesh.vertices[2].x;
		
		float widthXWorld=rightXWorld-leftXWorld;
		float heightYWorld=topYWorld-bottomYWorld;
		
		float topYUV=mesh.uv[2].y;
		float bottomYUV=mesh.uv[0].y;
		float leftXUV=mesh.uv[0].x;
		float rightXUV=mesh.uv[2].x;
		
		float blockWidthWorld=widthXWorld/numCol;
		float blockHeightWorld=heightYWorld/numRow;
		
		float blockWidthUV=1.0f/numCol;
		float blockHeightUV=1.0f/numRow;
		
		Vector3[] verts=new Vector3[(numRow+1)*(numCol+1)];
		Vector2[] uvs=new Vector2[(numRow+1)*(numCol+1)];
		
		
		int cter=0;
		
		for(int i=0;i<numCol+1;i++){
			for(int j=0;j<numRow+1;j++){
				if(i==0){
					if(j==0){
						verts[cter]=mesh.vertices[0];
						verts[cter].z-=1;
						uvs[cter++]=mesh.uv[0];
					}else if(j==numRow){
						verts[cter]=mesh.vertices[1];
						verts[cter].z-=1;
						uvs[cter++]=mesh.uv[1];
					}else{
						float per1=0.0f;
						verts[cter]=new Vector3(leftXWorld,bottomYWorld+blockHeightWorld*j+per1*blockHeightWorld,-1);
						uvs[cter++]=new Vector2(leftXUV,bottomYUV+blockHeightUV*j+per1);
					}
				}else if(i==numCol){
					if(j==0){
						verts[cter]=mesh.vertices[3];
						verts[cter].z-=1;
						uvs[cter++]=mesh.uv[3];
					}else if(j==numRow){
						verts[cter]=mesh.vertices[2];
						verts[cter].z-=1;
						uvs[cter++]=mesh.uv[2];
					}else{
						float per1=0;
						verts[cter]=new Vector3(rightXWorld,bottomYWorld+blockHeightWorld*j+per1*blockHeightWorld,-1);
						uvs[cter++]=new Vector2(rightXUV,bottomYUV+blockHeightUV*j+per1);
					}
				}else{
					if(j==0){
						float per1=0;
						verts[cter]=new Vector3(leftXWorld+blockWidthWorld*i+per1*blockWidthWorld,bottomYWorld,-1);
						uvs[cter++]=new Vector2(leftXUV+blockWidthUV*i+per1,bottomYUV);
					}else if(j==numRow){
						float per1=0;
						verts[cter]=new Vector3(leftXWorld+blockWidthWorld*i+per1*blockWidthWorld,topYWorld,-1);
						uvs[cter++]=new Vector2(leftXUV+blockWidthUV*i+per1,topYUV);
					}else{
						float per1=0;
						float per2=0;
						
						verts[cter]=new Vector3(leftXWorld+blockWidthWorld*i+per1*blockWidthWorld,bottomYWorld+blockHeightWorld*j+per2*blockHeightWorld,-1);
						uvs[cter++]=new Vector2(leftXUV+blockWidthUV*i+per1,bottomYUV+blockHeightUV*j+per2);
					}
				}
			}
		}
		
		Transform[] ts=new Transform[numRow*numCol];
		cter=0;
		for(int i=0;i<numCol;i++){
			for(int j=0;j<numRow;j++){
				GameObject newGO=CreateRect.Create(new Vector3[]{verts[i*(numRow+1)+j],verts[i*(numRow+1)+j+1],verts[(i+1)*(numRow+1)+j+1],verts[(i+1)*(numRow+1)+j]},texture,
				                                   new Vector2[]{uvs[i*(numRow+1)+j],uvs[i*(numRow+1)+j+1],uvs[(i+1)*(numRow+1)+j+1],uvs[(i+1)*(numRow+1)+j]});
				ts[cter++]=newGO.transform;
			}
		}
		
		for(int i=0;i<ts.Length;i++){
			ts[i].position=t.position;
		}
		
		return ts;
	}
	
	/// <summary>
	/// Shifts every vertex so that the chosen anchor of the mesh's x-y bounding box becomes the
	/// origin; z is unchanged. Only the six anchors handled below move the mesh, and any other
	/// anchor leaves both offsets at 0. Vertex 0 seeds the extremes, so a handled anchor needs at
	/// least one vertex.
	/// </summary>
	public static void ChangePivotPoint(Mesh mesh,TextAnchor anchor=TextAnchor.LowerCenter){
		Vector3[] vertsNew=mesh.vertices;
		float xOffset=0;
		float yOffset=0;
		
		switch(anchor){
		case TextAnchor.UpperLeft:{
			float maxY=vertsNew[0].y;
			float minX=vertsNew[0].x;
			for(int j=1;j<vertsNew.Length;j++){
				if(vertsNew[j].y>maxY)
					maxY=vertsNew[j].y;
				if(vertsNew[j].x<minX)
					minX=vertsNew[j].x;
			}
			
			yOffset=-maxY;
			xOffset=-minX;
			
			break;
		}
		case TextAnchor.MiddleLeft:{
			float maxY=vertsNew[0].y;
			float minY=vertsNew[0].y;
			float minX=vertsNew[0].x;
			for(int j=1;j<vertsNew.Length;j++){
				if(vertsNew[j].y<minY)
					minY=vertsNew[j].y;
				if(vertsNew[j].y>maxY)
					maxY=vertsNew[j].y;
				if(vertsNew[j].x<minX)
					minX=vertsNew[j].x;
			}
			
			yOffset=-(minY+maxY)/2.0f;
			xOffset=-minX;

			break;
		}
		case TextAnchor.LowerLeft:{
			float minY=vertsNew[0].y;
			float minX=vertsNew[0].x;
			for(int j=1;j<vertsNew.Length;j++){
				if(vertsNew[j].y<minY)
					minY=vertsNew[j].y;
				if(vertsNew[j].x<minX)
					minX=vertsNew[j].x;
			}
			
			yOffset=-minY;
			xOffset=-minX;

			break;
		}
		// Example: x spanning -1..3 and y spanning 2..5 give offsets (-1, -2). Vertex (3, 5) moves
		// to (2, 3), and the bottom-centre (1, 2) lands on the origin.
		case TextAnchor.LowerCenter:{
			float minY=vertsNew[0].y;
			float minX=vertsNew[0].x;
			float maxX=vertsNew[0].x;
			for(int j=1;j<vertsNew.Length;j++){
				if(vertsNew[j].y<minY)
					minY=vertsNew[j].y;
				// An else-if is enough for maxX, because a value below the current minimum cannot
				// also be above the current maximum.
				if(vertsNew[j].x<minX)
					minX=vertsNew[j].x;
				else if(vertsNew[j].x>maxX)
					maxX=vertsNew[j].x;
			}
			
			yOffset=-minY;
			xOffset=-(minX+maxX)/2.0f;
			
			break;
		}
		case TextAnchor.LowerRight:{
			float minY=vertsNew[0].y;
			float maxX=vertsNew[0].x;
			for(int j=1;j<vertsNew.Length;j++){
				if(vertsNew[j].y<minY)
					minY=vertsNew[j].y;
				if(vertsNew[j].x>maxX)
					maxX=vertsNew[j].x;
			}
			
			yOffset=-minY;
			xOffset=-maxX;
			
			break;
		}
		case TextAnchor.UpperRight:{
			float maxY=vertsNew[0].y;
			float maxX=vertsNew[0].x;
			for(int j=1;j<vertsNew.Length;j++){
				if(vertsNew[j].y>maxY)
					maxY=vertsNew[j].y;
				if(vertsNew[j].x>maxX)
					maxX=vertsNew[j].x;
			}
			
			yOffset=-maxY;
			xOffset=-maxX;
			
			break;
		}
		case TextAnchor.MiddleCenter:{
			float maxY=vertsNew[0].y;
			float minY=vertsNew[0].y;
			float minX=vertsNew[0].x;
			float maxX=vertsNew[0].x;
			for(int j=1;j<vertsNew.Length;j++){
				if(vertsNew[j].y<minY)
					minY=vertsNew[j].y;
				if(vertsNew[j].y>maxY)
					maxY=vertsNew[j].y;
				if(vertsNew[j].x<minX)
					minX=vertsNew[j].x;
				else if(vertsNew[j].x>maxX)
					maxX=vertsNew[j].x;
			}
			
			yOffset=-(minY+maxY)/2.0f;
			xOffset=-(minX+maxX)/2.0f;
			
			break;
		}
		}
		
		for(int i=0;i<vertsNew.Length;i++){
			vertsNew[i]=new Vector3(vertsNew[i].x+xOffset,vertsNew[i].y+yOffset,vertsNew[i].z);
		}
		// Mesh.vertices returns a copy, so the shifted positions only take effect once the array
		// is assigned back.
		mesh.vertices=vertsNew;
	}
	
	/// <summary>
	/// Adds offset to every vertex on all three axes, moving the geometry by offset relative to the
	/// pivot.
	/// </summary>
	public static void ChangePivotPoint(Mesh mesh,Vector3 offset){
		Vector3[] vertsNew=mesh.vertices;
		
		for(int i=0;i<vertsNew.Length;i++){
			vertsNew[i]=new Vector3(vertsNew[i].x+offset.x,vertsNew[i].y+offset.y,vertsNew[i].z+offset.z);
		}
		mesh.vertices=vertsNew;
	}
	
	/// <summary>
	/// Copies the vertices into an array one longer and stores v3 as the new last vertex; no
	/// existing vertex moves.
	/// </summary>
	public static void AddOffset(Mesh mesh,Vector3 v3){
		Vector3[] vertsNew=new Vector3[mesh.vertices.Length+1];
		for(int i=0;i<mesh.vertices.Length;i++){
			vertsNew[i]=mesh.vertices[i];
		}
		vertsNew[vertsNew.Length-1]=v3;
		mesh.vertices=vertsNew;
	}

	
	/// <summary>
	/// With corners in lower-left, upper-left, upper-right, lower-right order, swapping UVs 0 with
	/// 3 and 1 with 2 exchanges left and right. This mirrors the image across the vertical axis and
	/// needs at least four UVs.
	/// </summary>
	public static void FlipHorizontal(Mesh mesh){
		Vector2[] uv=mesh.uv;
		Vector2 tmp;
		
		tmp=uv[3];
		uv[3]=uv[0];
		uv[0]=tmp;
		
		tmp=uv[2];
		uv[2]=uv[1];
		uv[1]=tmp;
		
		mesh.uv=uv;
	}
	
	public static void FreezeScale(Transform t){
	}
	
	/// <summary>
	/// Bakes the local rotation into the vertex positions and then resets it. The mesh keeps its
	/// on-screen orientation while the transform becomes unrotated. Bounds are recalculated because
	/// the vertices moved.
	/// </summary>
	public static void FreezeRotation(Transform t){
		if(t.rotation==Quaternion.identity)
			return;
		// MeshFilter.mesh gives this object its own mesh instance, so the edit does not reach
		// other objects that use the same asset.
		Mesh mesh=t.GetComponent<MeshFilter>().mesh;
		
		Vector3[] vertsNew=mesh.vertices;
		for(int i=0;i<vertsNew.Length;i++){
			vertsNew[i]=t.localRotation*vertsNew[i];
		}
		mesh.vertices=vertsNew;
		mesh.RecalculateBounds();
		t.localRotation=Quaternion.identity;
	}
	
	public static Vector3 RotateAround(Vector3 point,Vector3 pivotoint,Vector3 eulerAngles){
		
		return new Vector3(0,0,0);
	}
}
