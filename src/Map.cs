using System.Collections.Generic;
using UnityEngine;
//Map handles the spawning of the chunks as the player moves forward into the level, never repeats with the use of a list.
public class Map : MonoBehaviour
{
    //current active chunk variable
    GameObject currentChunk;

    //the past chunk variable
    GameObject oldChunk;

    //list with all available chunks
    private List<GameObject> availableChunks = new List<GameObject>();

    //current scale and placement of chunks 
    private int chunkScale = 54;
    private int chunkIndex;
    private int newChunkIndex;
    [SerializeField]

    //the camera for the player so it knows when to move to the next.
    GameObject camera;
    System.Random random = new System.Random();

    private void Start()
    {
        //loop through the child chunks of this object
        foreach(Transform child in gameObject.transform)
        {
            //the first chunk of the level is a set chunk, handles the first spawn
           
            if(child.name == "FirstChunk")
            {
                currentChunk = child.gameObject;
                child.gameObject.SetActive(true);
                continue;
                
            }
            //if the chunk isn't the first chunk then add it to the list and set it to inactive.
            availableChunks.Add(child.gameObject);
            child.gameObject.SetActive(false);
        }

    }

    //in update check if the player is close to the end of the first chunk then spawn the next one.
    void Update()
    {
        // newChunkIndex starts at 0, so the first chunk is placed as soon as the camera passes x
        // 0.
        if(camera.transform.position.x > newChunkIndex)
        {
            NewChunk();
        }
    }

    //new chunk spwans, this acts as a spawner so the chunks aren't already placed on the level.
    void NewChunk()
    {
        //first add the chunkScale to the chunkIndex variable
        chunkIndex += chunkScale;
        //then add to the new chunk spawner variable
        newChunkIndex = chunkIndex + chunkScale/2;

        //if oldChunk isn't null then set it to false so it doesn't show on the map.
        if(oldChunk != null)
        {
            oldChunk.SetActive(false);
        }

        //the current chunk becomes the old chunk
        oldChunk = currentChunk;
        //then randomize the currentChunk variable's GameObject prefab, and set it to active.
        currentChunk = availableChunks[random.Next(availableChunks.Count - 1)];
        currentChunk.SetActive(true);

        //remove the chosen chunk from the list, prevents the same chunk being duplicated.
        availableChunks.Remove(currentChunk);
        //add the old chunk to the end of the list since its now inactive.
        availableChunks.Add(oldChunk);

        //finally set the currentChunks new position based on its position from the first chunk and the distance of chunkIndex variable.
        currentChunk.transform.position = new Vector2(chunkIndex, 0);
    }
}
