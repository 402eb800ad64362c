/*
 * Handles mouse selection of a cap that moves with a NavMeshAgent. Hovering turns the cap yellow,
 * and a left click selects it and turns the agent on one second later. A right click anywhere
 * deselects it, restores its color and turns the agent off.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;

public class Target : MonoBehaviour
{
	private NavMeshAgent agent;
	public bool selected = false;

    /// <summary>
    /// The color sits on the first child's renderer. Start stores its original color so hover and
    /// deselect can restore it.
    /// </summary>
    private Renderer renderer;
    private Color originalColorMaterial;

    void Start()
    {
        selected = false;
        GameObject colorsGameObject = transform.GetChild(0).gameObject;
        renderer = colorsGameObject.GetComponent<Renderer>();
        originalColorMaterial = renderer.material.color;
        agent = GetComponent<NavMeshAgent>();

    }

    void Update()
    {
        // Every Target component checks this in its own Update, so one right click deselects all
        // of them at once.
        if (Input.GetMouseButtonDown(1))
        {
            agent.enabled = false;
            renderer.material.color = originalColorMaterial;
            selected = false;
        }

    }

    void OnMouseEnter()
    {
            renderer.material.color = Color.yellow;
    }

    /// <summary>
    /// Unity runs OnMouseDown as a coroutine when it returns IEnumerator. A right click during the
    /// one-second wait leaves the agent off.
    /// </summary>
    IEnumerator OnMouseDown()
    {
        selected = true;
        renderer.material.color = Color.yellow;
        yield return new WaitForSeconds(1);
        agent.enabled = selected;
        
    }

    /// <summary>
    /// The yellow stays after the pointer leaves only while the cap is selected.
    /// </summary>
    void OnMouseExit()
	{
        if (selected)
        {
            renderer.material.color = Color.yellow;
        }
        else { 
            renderer.material.color = originalColorMaterial;
        }
    }

    void SetColorOriginal()
    {
        renderer.material.color = originalColorMaterial;
    }
}
