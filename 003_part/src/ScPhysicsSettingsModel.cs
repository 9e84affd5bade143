/*
 * Holds the physic materials being tuned at runtime, together with a default snapshot of each one
 * and a list of dependent materials per entry. Push registers a live material and a copy of its
 * starting values. Each setter changes a live material and then copies all of its settings to its
 * dependents, and Restore writes the snapshots back. The three lists are matched by index, so
 * registration order ties them together.
 */
using UnityEngine;
using System;
using System.Collections;

public class ScPhysicsSettingsModel {

    ArrayList Materials;
    ArrayList MaterialsDefault;
    ArrayList MaterailDependency;
    ScGameLogicPoolGames GameLogic; 

    public ScPhysicsSettingsModel(ScGameLogicPoolGames game_logic) {
        this.Materials = new ArrayList();
        this.MaterialsDefault = new ArrayList();
        this.MaterailDependency = new ArrayList();
        this.GameLogic = game_logic;
    }

    /// <summary>
    /// Dependency lists are appended in call order, so this must be called once per pushed
    /// material, in the same order as Push. For example, after Push(A) and Push(B), the first call
    /// lists A's dependents and the second lists B's.
    /// </summary>
    public void AddMaterailDependency(PhysicMaterial [] others) {
        ArrayList other_dependency_list = new ArrayList();
        for(int i=0; i<others.Length;i++){
            other_dependency_list.Add(others[i]);
        }
        MaterailDependency.Add(other_dependency_list);
    }

    /// <summary>
    /// Copies the default values back into the material objects already in use.
    /// </summary>
    public void Restore() {
        for (int i = 0; i < Materials.Count; i++) {
            CopyMaterial((PhysicMaterial)MaterialsDefault[i], (PhysicMaterial)Materials[i]);
        }
    }

    public void Push(PhysicMaterial material) {
        // Instantiate makes an independent copy, so later edits to the live material leave the
        // default untouched.
        PhysicMaterial material_copy = (PhysicMaterial)GameObject.Instantiate(material);
        MaterialsDefault.Add(material_copy);
        Materials.Add(material);
    }

    public void SetFixedStepTime(float val) {
        // This changes the global physics step for the whole scene, not just these materials.
        Time.fixedDeltaTime = val;
    }

    public void SetRotationDrag(float val) {
        GameLogic.getBalls().setAngularDragCueBall(val);
    }

    public PhysicMaterial GetMaterial(String name) {
        PhysicMaterial mat;
        for (int i=0; i<Materials.Count; i++) { 
            mat = (PhysicMaterial)Materials[i];
            if(mat.name == name){
                return mat;
            }
        }

        return null;
    }

    public void CopyMaterial(PhysicMaterial from, PhysicMaterial to) {
        to.bounceCombine = from.bounceCombine;
        to.bounciness = from.bounciness;
        to.dynamicFriction = from.dynamicFriction;
        to.dynamicFriction2 = from.dynamicFriction2;
        to.frictionCombine = from.frictionCombine;
        to.frictionDirection2 = from.frictionDirection2;
        to.staticFriction = from.staticFriction;
        to.staticFriction2 = from.staticFriction2;

    }

    public void UpdateDependency(PhysicMaterial mat) {

        for (int i=0; i< Materials.Count; i++) { 
            // The cast to object makes this a plain reference comparison instead of Unity's
            // overloaded equality. A material that was never pushed matches nothing, so nothing is
            // copied.
            if((object)mat == Materials[i]) {
                ArrayList dependency = (ArrayList)MaterailDependency[i];
                for (int j=0; j<dependency.Count; j++) { 
                    // Every listed dependent receives all eight copied properties, not only the
                    // one just changed.
                    CopyMaterial(mat,(PhysicMaterial)dependency[j]);
                }
                break;
            }
        }
    }

    public void SetStaticFriction(PhysicMaterial mat, float val){
        mat.staticFriction = val;
        UpdateDependency(mat);
    }

    public void SetDynamicFriction(PhysicMaterial mat, float val){
        mat.dynamicFriction = val;
        UpdateDependency(mat);
    }

    public void SetBounce(PhysicMaterial mat, float val){
        mat.bounciness = val;
        UpdateDependency(mat);
    }

    public void SetFrictionCombine(PhysicMaterial mat, PhysicMaterialCombine val){
        mat.frictionCombine = val;
        UpdateDependency(mat);
    }

    public void SetBounceCombine(PhysicMaterial mat, PhysicMaterialCombine val){
        mat.bounceCombine = val;
        UpdateDependency(mat);
    }

    public float GetDynamicFriction(PhysicMaterial mat, float val){
        return mat.dynamicFriction;
    }

    public float GetBounce(PhysicMaterial mat){
        return mat.bounciness;
    }
}
