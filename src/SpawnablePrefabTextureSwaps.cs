/*
 * Holds a set of swap textures and hands them out in shuffled order. GetShuffledTexture returns
 * the next texture from a shuffled copy and reshuffles once every texture has been handed out.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class SpawnablePrefabTextureSwaps
{
	public string strID;

	public List<Texture> textures = new List<Texture>();

	protected Texture[] m_aShuffledTextures;

	protected int m_iNextTexture;

	public void Shuffle()
	{
		int count = this.textures.Count;
		if (this.m_aShuffledTextures == null)
		{
			// The array is created once, sized to the texture count at the time of the first
			// shuffle.
			this.m_aShuffledTextures = new Texture[this.textures.Count];
		}
		for (int i = 0; i < this.textures.Count; i++)
		{
			this.m_aShuffledTextures[i] = this.textures[i];
		}
		// Makes sixteen random pair swaps with the shared RNG; when both indices are equal, that
		// swap is skipped.
		for (int j = 0; j < 16; j++)
		{
			int iIndexA = SpawnablePrefabManager.TexSwapRNG.Range(0, count);
			int iIndexB = SpawnablePrefabManager.TexSwapRNG.Range(0, count);
			if (iIndexA != iIndexB)
			{
				Texture texture = this.m_aShuffledTextures[iIndexA];
				this.m_aShuffledTextures[iIndexA] = this.m_aShuffledTextures[iIndexB];
				this.m_aShuffledTextures[iIndexB] = texture;
			}
		}
		this.m_iNextTexture = 0;
	}

	public Texture GetShuffledTexture()
	{
		// For example, with three textures, calls one to three return indices 0, 1 and 2; the
		// fourth call reshuffles and starts again at 0.
		if (this.m_aShuffledTextures == null || this.m_iNextTexture >= this.textures.Count)
		{
			this.Shuffle();
		}
		return this.m_aShuffledTextures[this.m_iNextTexture++];
	}
}
