/*
 * Hands out shader property IDs named "_TargetPool" plus an index, created lazily and cached in
 * index order. Get returns the ID at the cursor and advances it; Reset rewinds the cursor so the
 * same IDs are reused.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace UnityEngine.Rendering.PostProcessing
{
    internal class TargetPool
    {
        readonly List<int> m_Pool;
        int m_Current;

        internal TargetPool()
        {
            m_Pool = new List<int>();
            // Creates "_TargetPool0" up front and leaves the cursor at 1 until the first Reset.
            Get();
        }

        internal int Get()
        {
            int id = Get(m_Current);
            m_Current++;
            return id;
        }

        private int Get(int i)
        {
            int id;

            if (m_Pool.Count > i)
            {
                id = m_Pool[i];
            }
            else
            {
                // Fills every missing index up to i, so a list position always equals the number
                // in its name.
                while (m_Pool.Count <= i)
                    m_Pool.Add(Shader.PropertyToID("_TargetPool" + i));

                id = m_Pool[i];
            }

            return id;
        }

        internal void Reset()
        {
            m_Current = 0;
        }
    }
}
