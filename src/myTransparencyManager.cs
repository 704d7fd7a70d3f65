/*
 * Swaps the material on five tractor renderers between those of two source renderers:
 * myTransparentMaterial for true, myOpaqueMaterial for false.
 */
using UnityEngine;

public class myTransparencyManager : MonoBehaviour {
	public MeshRenderer myOpaqueMaterial;
	public MeshRenderer myTransparentMaterial;

	public MeshRenderer myTractorPart1;
	public MeshRenderer myTractorPart2;
	public MeshRenderer myTractorPart3;
	public MeshRenderer myTractorPart4;
	public MeshRenderer myTractorPart5;

	public void onClick_ToggleTransparency(bool makeTransparent){
		// Any exception is swallowed. If part 3 is unassigned, for example, parts 1 and 2 have
		// already switched while parts 4 and 5 keep their old material.
		try{

			if(makeTransparent){
				this.myTractorPart1.material = this.myTransparentMaterial.material;
				this.myTractorPart2.material = this.myTransparentMaterial.material;
				this.myTractorPart3.material = this.myTransparentMaterial.material;
				this.myTractorPart4.material = this.myTransparentMaterial.material;
				this.myTractorPart5.material = this.myTransparentMaterial.material;
			}else{
				this.myTractorPart1.material = this.myOpaqueMaterial.material;
				this.myTractorPart2.material = this.myOpaqueMaterial.material;
				this.myTractorPart3.material = this.myOpaqueMaterial.material;
				this.myTractorPart4.material = this.myOpaqueMaterial.material;
				this.myTractorPart5.material = this.myOpaqueMaterial.material;
			}

		}catch(System.Exception e){
		}
		
		
	}
	
}
