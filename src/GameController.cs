/*
 * Runs one play session. Start resets lives and score, spawns the player, and starts two
 * coroutines: one refreshes the killed banner each second and one spawns asteroid waves ahead of
 * the player. Killed spends a life and then either ends the game or respawns the player two
 * seconds later through InstantiatePlayer, which points the cameras and enemies at the new ship.
 * The shared player field sets where waves spawn and is returned by GetPlayer, and GameOver's
 * restart flag lets Update reload the scene on R.
 */
using UnityEngine;
using System.Collections;

public class GameController : Singleton<GameController>
{
    public GameObject hazard;
    public Vector3 spawnValues;
    public int hazardCount;
    public float spawnWait;
    public float startWait;
    public float waveWait;
    /// <summary>
    /// Lives at session start; Killed ends the game once the remaining count reaches zero or below.
    /// </summary>
    public int totalLives;

    public GameObject playerPrefab;
    public Transform playerSpawn;
    public HudController hudController;
    
    private bool gameOver;
    private bool restart;
    private int score;
    private GameObject player;
    private int currentLives;
    /// <summary>
    /// Set by Killed and cleared on each respawn; KilledReport polls it to show or hide the banner.
    /// </summary>
    private bool killed;

    void Start()
    {
        currentLives = totalLives;

        gameOver = false;
        restart = false;
        score = 0;
        UpdateScore();

        // hud controller
        StartCoroutine(KilledReport());

        // player setup
        InstantiatePlayer();
        hudController.SetLivesRemaining(currentLives);
        StartCoroutine(SpawnAsteroidWaves());
	}

    void Update()
    {
        if (restart)
        {
            if (Input.GetKeyDown(KeyCode.R))
            {
                // Reloads the current scene, so the session starts again from a fresh Start.
                Application.LoadLevel(Application.loadedLevel);
            }
        }
    }

    IEnumerator KilledReport()
    {
        // Polls once per second, so the banner can trail a death or respawn by up to a second; the
        // loop ends once GameOver sets the flag, leaving the game-over text in place.
        while (!gameOver)
        {
            if (killed && !gameOver)
            {
                hudController.ShowKilled();
            }
            else if (!gameOver)
            {
                hudController.HideKilled();
            }
            yield return new WaitForSeconds(1);
        }
    }

    IEnumerator SpawnAsteroidWaves()
    {
        yield return new WaitForSeconds(startWait);
        // Waves repeat without end: hazardCount spawns spaced by spawnWait, then a waveWait pause;
        // e.g. 10 hazards 0.5s apart plus a 4s pause make a 9s cycle.
        while (true)
        {
            for (int i = 0; i < hazardCount; i++)
            {
                // X is drawn across ±spawnValues.x and Z is offset from the player's current Z;
                // e.g. spawnValues (6, 0, 16) with the player at z 40 gives x in [-6, 6] and z 56.
                Vector3 spawnPosition = new Vector3(Random.Range(-spawnValues.x, spawnValues.x), spawnValues.y, player.transform.position.z + spawnValues.z);
                Quaternion spawnRotation = Quaternion.identity;
                GameObject asteroid = Instantiate(hazard, spawnPosition, spawnRotation) as GameObject;
                ObjectUtils.SetParentForAsteroids(asteroid);
                yield return new WaitForSeconds(spawnWait);
            }
            yield return new WaitForSeconds(waveWait);
        }
    }

    void InstantiatePlayer()
    {
        killed = false;
        player = Instantiate(playerPrefab, playerSpawn.position, playerSpawn.rotation) as GameObject;

        // this is for mouse look
        Camera[] cameras = Camera.allCameras;
        // Each camera is expected to carry a CameraFollow so it tracks the newly spawned player.
        foreach (Camera c in cameras)
        {
            CameraFollow f = c.GetComponent<CameraFollow>();
            f.target = player.transform;
        }

        // Only enemies that exist at spawn time are retargeted, so each respawn replaces their
        // reference to the old player.
        SetPlayerAsEnemiesTarget();
    
        // Hides the shop panel on every spawn; FindWithTag only finds active objects, so an
        // already hidden panel is skipped.
        var panel = GameObject.FindWithTag("ShopStationPanel");
        if (panel)
        {
            panel.SetActive(false);
        }
	}

    private void SetPlayerAsEnemiesTarget()
    {
        GameObject[] enemies = GameObject.FindGameObjectsWithTag("Enemy");
        foreach (GameObject enemy in enemies)
        {
            EnemyMover mover = enemy.GetComponent<EnemyMover>();
            if (mover != null)
            {
                mover.target = new AdversaryTarget(player.transform);
            }
        }
    }

    public void AddScore(int newScoreValue)
    {
        score += newScoreValue;
        UpdateScore();
    }

    void UpdateScore()
    {
        hudController.SetScore(score);
    }

    public void Killed()
    {
        currentLives--;
        killed = true;
        hudController.SetLivesRemaining(currentLives);
        // Example: with totalLives 3, the third Killed call brings lives to 0 and ends the game
        // instead of respawning.
        if (currentLives <= 0)
        {
            GameOver();
        }
        else
        {
            // Stays null until WaitThenSpawn creates the next player two seconds later.
            player = null;
            StartCoroutine(WaitThenSpawn(2f));
        }
    }

    IEnumerator WaitThenSpawn(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        InstantiatePlayer();
    }

    public void GameOver()
    {
        hudController.ShowGameOverMessage();
        hudController.ShowRestartMessage();
        gameOver = true;
        // restart turns on the R key check in Update; gameOver stops the KilledReport loop.
        restart = true;
    }

    public GameObject GetPlayer()
    {
        return player;
    }
}
