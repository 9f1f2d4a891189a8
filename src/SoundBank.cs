/*
 * Impact clips for thrown weapons: HitGround for ground hits, PlayOnHit otherwise.
 */
using UnityEngine;
using System.Collections.Generic;

public class SoundBank : MonoBehaviour
{
    public List<AudioClip> PlayOnHit;
    public List<AudioClip> HitGround;
}
