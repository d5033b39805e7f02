/*
 * Builds a level from a texture. Each pixel that is not transparent and exactly matches a
 * mapping's color spawns that mapping's prefab as a child. GenerateLevel first spawns the optional
 * coins object. It then scans every pixel, hands the start and end floor markers to the Sequence
 * component, and finally stores this object in the camera's game sequence at index.
 */
using UnityEngine;

public class LevelGen : MonoBehaviour
    {
    public int difficulty;
    public Texture2D map;
    public ColToPrefab[] colorMappings;
    public int index;
    public GameObject coins;
    // Start is called before the first frame update
    void Start()
    {
        
    }
    public void GenerateLevel() {
        if(coins){
            Instantiate(coins,transform);
        }
        for (int x = 0; x < map.width; x++) {
            for (int y = 0; y < map.height; y++) {
                GenerateTile(x, y);
            }
        }
        GameObject.Find("Main Camera").GetComponent<game>().sequence[index]=gameObject;
    }

    void GenerateTile(int x, int y) {
        Color pixelColor = map.GetPixel(x, y);

        if (pixelColor.a == 0) {

            // The pixel is transparent, let's ignore it
            return;
        }

        foreach (ColToPrefab colorMapping in colorMappings) {
            // Every mapping with an equal color spawns, so duplicate colors place several prefabs
            // on one pixel.
            if (colorMapping.color.Equals(pixelColor)) {
                // Pixels are 0.4 units apart and shifted 100 down, e.g. pixel (5,2) lands at (2.0,
                // -99.2).
                Vector2 position = new Vector2(x*0.4f, -100+y * 0.4f);
                GameObject instance = Instantiate(colorMapping.prefab, position,Quaternion.identity, transform);
                // Instantiated names end in "(Clone)"; the first child of the marker becomes the
                // start, and a later start pixel overwrites an earlier one.
                if(instance.name.Equals("floor start(Clone)")){
                    GetComponent<Sequence>().start = instance.transform.GetChild(0).gameObject;
                }
                if(instance.name.Equals("floor end(Clone)")){
                    GetComponent<Sequence>().end = instance.transform.GetChild(0).gameObject;
                }
            }

        }
    }


}
