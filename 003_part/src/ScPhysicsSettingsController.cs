/*
 * Sits between the physics-tuning view and ScPhysicsSettingsModel. The OnUpdate methods take
 * values from the view and apply them to the named physic material in the model, which also copies
 * them to that material's dependents. The Refresh methods push values back into the ScGameCtrl
 * view. The model is built here from the pool game logic and exposed through GetModel.
 */
using UnityEngine;
using System;

public class ScPhysicsSettingsController {
    private ScPhysicsSettingsModel Model;
    private ScGameCtrl ViewObject;

    public ScPhysicsSettingsController(ScGameCtrl view, ScGameLogicPoolGames game_logic) {
        this.Model = new ScPhysicsSettingsModel(game_logic);
        this.ViewObject = view;
    }

    public ScPhysicsSettingsModel GetModel() {
        return Model;
    }

    /// <summary>
    /// name must match the name of a material pushed into the model, because the setter writes to
    /// whatever GetMaterial returns.
    /// </summary>
    public void OnUpdateStaticFriction(String name, float val) {
        Model.SetStaticFriction(Model.GetMaterial(name), val);
    }

    public void OnUpdateDynamicFriction(String name, float val) {
        Model.SetDynamicFriction(Model.GetMaterial(name), val);
    }

    public void OnUpdateBounce(String name, float val) {
        Model.SetBounce(Model.GetMaterial(name), val);
    }

    public void OnUpdateFrictionCombine(String name, PhysicMaterialCombine val) {
        Model.SetFrictionCombine(Model.GetMaterial(name),val);
    }

    public void OnUpdateBounceCombine(String name, PhysicMaterialCombine val) {
        Model.SetBounceCombine(Model.GetMaterial(name),val);
    }

    /// <summary>
    /// Rotation drag is not a material property; it goes straight to the cue ball's angular drag.
    /// </summary>
    public void OnUpdateRotationDrag(float val) {
        Model.SetRotationDrag(val);
    }

    public void RefreshStaticFriction(float val) {
        ViewObject.RefreshStaticFriction(val);
    }

    public void RefreshDynamicFriction(float val) {
        ViewObject.RefreshDynamicFriction(val);
    }

    public void RefreshBounce(float val) {
        ViewObject.RefreshBounce(val);
    }

    public void RefreshFrictionCombine(PhysicMaterialCombine val) {
        ViewObject.RefreshFrictionCombine(val);
    }

    public void RefreshBounceCombine(PhysicMaterialCombine val) {
        ViewObject.RefreshBounceCombine(val);
    }
}
