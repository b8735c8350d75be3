using UnityEngine;

/// <summary>
/// On the player car: puts the chosen map's cube map on the car's material.
/// </summary>
public class Car : MonoBehaviour {
    public Cubemap cubeMapParis;
    public Cubemap cubeMapPeriphSud;
    public Cubemap cubeMapPeriphNord;
    public Cubemap cubeMapForet;
    public Cubemap cubeMapTunnel;

    private void changeCubeMap(Cubemap cubeMap) {
        GetComponent<Renderer>().material.SetTexture("_Cube", cubeMap);
    }

    public void changeCubeMapParis() { changeCubeMap(cubeMapParis); }
    public void changeCubeMapPeriphSud() { changeCubeMap(cubeMapPeriphSud); }
    public void changeCubeMapPeriphNord() { changeCubeMap(cubeMapPeriphNord); }
    public void changeCubeMapForet() { changeCubeMap(cubeMapForet); }
    public void changeCubeMapTunnel() { changeCubeMap(cubeMapTunnel); }
}
