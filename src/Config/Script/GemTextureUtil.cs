/*
 * Unity component that carries one public integer, m_gem_num, set per instance.
 */
using UnityEngine;

public class GemTextureUtil : MonoBehaviour
{
    public int m_gem_num;
}
