using System;
using UnityEngine;

public class PigController : MonoBehaviour
{
}
