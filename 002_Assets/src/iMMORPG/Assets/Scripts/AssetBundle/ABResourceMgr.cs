/*
 * Keeps loaded bundle resources in a dictionary keyed by bundle name and forwards object lookups
 * to them. The most recently constructed manager becomes the static Instance. AddResource
 * overwrites any earlier entry with the same bundle name. Every lookup returns null for a name
 * that was never added.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;


public class ABResourceMgr
{
	static private ABResourceMgr _abResMgr = null;

	Dictionary<string,ABResource> _dicLoadedAB = new Dictionary<string, ABResource>();

	public ABResourceMgr()
	{
		_abResMgr = this;
	}
	static public ABResourceMgr Instance { get{ return _abResMgr; } }

	public void AddResource(ABResource res)
	{
		_dicLoadedAB[ res.BundleName ] = res;
	}

	/// <summary>
	/// Both GetObject overloads and Get check the key first, so a missing bundle yields null rather
	/// than a KeyNotFoundException.
	/// </summary>
	public Object GetObject( string szBundleName, string szObjectName )
	{
		if( _dicLoadedAB.ContainsKey( szBundleName ) )
			return _dicLoadedAB[ szBundleName ].GetObject( szObjectName );

		return null;
	}

	public Object GetObject( string szBundleName, string szObjectName, Type t)
	{
		if( _dicLoadedAB.ContainsKey( szBundleName ) )
			return _dicLoadedAB[ szBundleName ].GetObject( szObjectName, t);

		return null;
	}
	
	public ABResource Get( string szBundleName )
	{
		if( _dicLoadedAB.ContainsKey( szBundleName ) )
			return _dicLoadedAB[ szBundleName ];

		return null;
	}

	private bool IsLoaded(string szName)
	{
		return true;
	}
}
