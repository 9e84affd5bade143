/*
 * Hosts the platform service objects for the lifetime of the app. Awake builds the Android
 * implementations of the live-user service, the store kit and the etc helper. The component then
 * forwards Unity's Start, OnEnable, OnDisable and Update callbacks to them, and callers reach them
 * through the getters. The etc helper receives no lifecycle calls.
 */
using UnityEngine;


public class ScLiveUserPlayServices : MonoBehaviour {
    CLiveUserPlayServicesBase service_object;
    CEtcBase etc_base; 
    CStoreKitBase store_kit_base;
    	// Use this for initialization
	public void Start () {
        service_object.OnStart();
        store_kit_base.OnStart();
	}

    
    

    public void Awake() {
        GameObject[] objs = GameObject.FindGameObjectsWithTag("TagGameCenter");
        // A duplicate instance is destroyed before it creates any services, so its fields stay
        // null; the null checks in OnEnable, OnDisable and Update cover that case.
        if (objs.Length > 1) {
            Debug.Log("Auto object destruction, Game Center");
            Destroy(this);
            return;
        } else {
            service_object = new CGooglePlayAndroidServices();
            store_kit_base = new CStoreKitAndroid();
            etc_base = new CEtcAndroid();
        }

       
        service_object.OnAwake();
        DontDestroyOnLoad(this);
    }

    public void OnEnable() {
        if (service_object != null) {         
            service_object.OnEnable();
        }

        if (store_kit_base != null) {
            store_kit_base.OnEnable();
        }
    }

    public void OnDisable() {
        if (service_object != null) {
            service_object.OnDisable();
        }
        if (store_kit_base != null) {
            store_kit_base.OnDisable();
        }

    }

    void Update() {
        if (service_object != null) {
            service_object.OnUpdate();
        }
    }

    public CLiveUserPlayServicesBase GetLiveService() {
        return service_object;
    }

    public CEtcBase GetEtc() {
        return etc_base;
    }

    public CStoreKitBase GetStoreKit(){
        return store_kit_base;
    }
}
