/*
 * Shows the elapsed match time on both clients and ends the match after a set number of minutes.
 * The master writes PhotonNetwork.Time into the room's StartTime property in Start. Other clients
 * read that value in Start, or in Update if it wasn't there yet. Update counts only while the room
 * holds two players, and reads maxTime there if Start didn't find it. Once the limit is reached it
 * calls the game manager's result calculation once, guarded by final.
 */
using Photon.Pun;
using UnityEngine;
using UnityEngine.UI;
using ExitGames.Client.Photon;

public class TimerScript : MonoBehaviourPunCallbacks
{
    double timerIncrementValue;
    double startTime;
    double maxMinutos;
    bool putMaxMinutos;

    private bool startTimer = false;
    private bool final = false;
    private Hashtable CustomeValue;

    public GameManagerScript gameManager;
    public Text timerText;

    void Start()
    {
        if (PhotonNetwork.CurrentRoom.CustomProperties["maxTime"] != null)
        {
            // maxTime is stored as an int and widened here so it can be compared with the whole
            // minutes in Update.
            maxMinutos = (int)PhotonNetwork.CurrentRoom.CustomProperties["maxTime"];
            Debug.Log("Valor maxTime que obtenemos en el juego (Start) " + maxMinutos);
            putMaxMinutos = true;
        }
        else
        {
            putMaxMinutos = false;
        }
        final = false;
        if (PhotonNetwork.LocalPlayer.IsMasterClient)
        {
            
            CustomeValue = new Hashtable();
            startTime = PhotonNetwork.Time;
            startTimer = true;
            CustomeValue.Add("StartTime", startTime);
            PhotonNetwork.CurrentRoom.SetCustomProperties(CustomeValue);
        }
        else
        {
            if (PhotonNetwork.CurrentRoom.CustomProperties["StartTime"] == null)
            {
                startTimer = false;
            }
            else
            {
                startTime = double.Parse(PhotonNetwork.CurrentRoom.CustomProperties["StartTime"].ToString());
                startTimer = true;
            }
        }
    }

    void Update()
    {
        if (!final)
        {
            if (PhotonNetwork.CurrentRoom != null)
            {
                if (PhotonNetwork.CurrentRoom.PlayerCount == 2)
                {
                    conseguirMaxMinutos();
                    if (!startTimer)
                    {
                        startTime = double.Parse(PhotonNetwork.CurrentRoom.CustomProperties["StartTime"].ToString());
                        startTimer = true;
                    }
                    // Elapsed time uses Photon's shared server clock, so both clients agree. For
                    // example, 185.4 s gives minutes 3 and seconds 5, shown as "3:05".
                    timerIncrementValue = PhotonNetwork.Time - startTime;
                    int minutes = Mathf.FloorToInt((float)timerIncrementValue / 60);
                    int seconds = Mathf.FloorToInt((float)timerIncrementValue - minutes * 60);
                    string niceTime = string.Format("{0:0}:{1:00}", minutes, seconds);
                    timerText.text = niceTime;
                    // With maxTime 3, the match ends when the display would reach 3:00. After
                    // that, final stops all further updates and the text stays at 00:00.
                    if (minutes >= maxMinutos)
                    {
                        final = true;
                        gameManager.calcularResultado();
                        timerText.text = "00:00";
                    }
                }
            }
        }
    }

    private void conseguirMaxMinutos()
    {
        if (!putMaxMinutos)
        {
            maxMinutos = (int)PhotonNetwork.CurrentRoom.CustomProperties["maxTime"];
            putMaxMinutos = true;
            Debug.Log("Valor maxMinutos que obtenemos en el juego (update) " + maxMinutos);
        }
    }
}
