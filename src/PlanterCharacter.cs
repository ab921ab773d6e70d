/*
 * An empty component with no members, so it adds no behavior.
 */
using UnityEngine;
using FenteLio;

public class PlanterCharacter : MonoBehaviour
{
}
