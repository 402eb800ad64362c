/*
 * Keeps a match clock shared by both clients. At Start the master writes its PhotonNetwork.Time
 * into the room property StartTime, and each client subtracts that from the shared network time to
 * show elapsed minutes and seconds. The clock advances only while the room holds two players. When
 * the whole minutes reach the room's maxTime, it stops and asks the game manager for the result.
 */
using ExitGames.Client.Photon;
using Photon.Pun;
using Photon.Realtime;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using Hashtable = ExitGames.Client.Photon.Hashtable;

public class TimerScript_Real : MonoBehaviourPunCallbacks
{

    private double timerIncrementValue;
    private double startTime;
    private bool startTimer = false;
    /// <summary>
    /// Set once time runs out, which stops all further updates.
    /// </summary>
    private bool final = false;
    private double maxMinutos;
    private bool putMaxMinutos;
    private Hashtable CustomeValue;

    public GameManagerScript_Real gameManager;

    [SerializeField]
    public Text timerText;


    private void Start()
    {
        if (PhotonNetwork.CurrentRoom.CustomProperties["maxTime"] != null)
        {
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
            // The master's StartTime may not have arrived yet. FixedUpdate then reads it once both
            // players are in the room.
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


    void FixedUpdate()
    {

        if (final == false)
        {

            if (PhotonNetwork.CurrentRoom != null)
            {
                if (PhotonNetwork.CurrentRoom.PlayerCount == 2)
                {
                    conseguirMaxMinutos();

                    if (startTimer == false)
                    {
                        startTime = double.Parse(PhotonNetwork.CurrentRoom.CustomProperties["StartTime"].ToString());

                        startTimer = true;

                    }

                    // For example, 125.7 s elapsed gives minutes 2 and seconds 5, shown as 2:05.
                    timerIncrementValue = PhotonNetwork.Time - startTime;

                    int minutes = Mathf.FloorToInt((float)timerIncrementValue / 60);
                    int seconds = Mathf.FloorToInt((float)timerIncrementValue - minutes * 60);
                    string timerString = string.Format("{0:0}:{1:00}", minutes, seconds);
                    timerText.text = timerString;

                    // Only whole minutes are compared, so with maxTime 3 the match ends once 180 s
                    // have passed. calcularResultado acts only on the master; the other client
                    // just stops its clock and shows 00:00.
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

    /// <summary>
    /// Reads maxTime on the first two-player step if Start did not find it.
    /// </summary>
    private void conseguirMaxMinutos()
    {
        if (putMaxMinutos == false)
        {
            maxMinutos =  (int)PhotonNetwork.CurrentRoom.CustomProperties["maxTime"];
            putMaxMinutos = true;
            Debug.Log("Valor maxMinutos que obtenemos en el juego (update) " + maxMinutos);
        }
    }


}
