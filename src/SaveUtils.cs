/*
 * Converts GameObjects and common values into SaveValue trees and back, and bundles several save
 * files into one document. A GameObject is stored as an object holding its prefab name under
 * "PrefabName", plus one child object for each ISaveable component, keyed by that component's type
 * name. Loading instantiates the prefab through Resources and hands each child object to the
 * component of the matching type. The vector, enum, DateTime and TimeSpan helpers give each value
 * a fixed shape, and the pack and unpack methods map file names under persistentDataPath to
 * top-level keys.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.IO;

public static class SaveUtils
{
    /// <summary>
    /// Returns null when the object carries no PrefabName component.
    /// </summary>
    public static string GetPrefabName( this GameObject go )
    {
        PrefabName pName = go.GetComponent< PrefabName >();

        if( pName != null )
        {
            return pName.Name;
        }

        return null;
    }

    public static GameObject InstantiatePrefab( string name )
    {
        // The name is a path relative to a Resources folder; a missing asset yields null rather
        // than an exception.
        GameObject prefab = Resources.Load( name ) as GameObject;
        if( prefab == null )
        {
            return null;
        }

        return GameObject.Instantiate( prefab ) as GameObject;
    }

    public static SaveObject SaveGameObject( GameObject go, SaveDocument document )
    {
        SaveObject saveObject = new SaveObject();

        saveObject[ "PrefabName" ] = SaveUtils.GetPrefabName( go );
        
        SaveComponents( go, saveObject, document );

        return saveObject;
    }

    public static void SaveComponents( GameObject go, SaveObject saveObject, SaveDocument document )
    {
        // Passing true includes inactive children, so their saveable state is stored as well.
        Component[] components = go.GetComponentsInChildren< Component >( true );

        for( int i = 0; i < components.Length; ++i )
        {
            ISaveable saveable = components[ i ] as ISaveable;

            if( saveable != null )
            {
                string name = components[ i ].GetType().Name;
                
                // Two components of the same type, even on different children, share one key; the
                // warning is logged and the later component's data replaces the earlier one.
                if( saveObject[ name ] != null )
                {
                    Debug.LogWarning( "Component " + name + " already present on the GameObject" );
                }
                
                SaveObject componentObject = new SaveObject();
                saveable.Save( componentObject, document );
                saveObject[ name ] = componentObject;
            }
        }
    }

    public static GameObject LoadGameObject( SaveValue saveValue, SaveDocument document )
    {
        SaveObject saveObject = saveValue as SaveObject;
        // The same key that SaveGameObject wrote, read back as a string.
        string prefabName = (SaveString) saveObject[ "PrefabName" ];
        GameObject go = SaveUtils.InstantiatePrefab( prefabName );
        if( go == null )
        {
            Debug.LogWarning( "Prefab " + prefabName + " not found" );
            return null;
        }

        LoadComponents( go, saveObject, document );
        return go;
    }

    public static void LoadComponents( GameObject go, SaveObject saveObject, SaveDocument document )
    {
        Component[] components = go.GetComponentsInChildren< Component >( true );

        for( int i = 0; i < components.Length; ++i )
        {
            ISaveable saveable = components[ i ] as ISaveable;

            if( saveable != null )
            {
                // Matching is by type name alone, so when several components share a type, each of
                // them loads the one object that was stored last.
                string name = components[ i ].GetType().Name;

                SaveObject componentObject = saveObject[ name ] as SaveObject;
                if( componentObject != null )
                {
                    saveable.Load( componentObject, document );
                }
                else
                {
                    Debug.LogWarning( "Saveable component " + name + " not found on save", go );
                }
            }
        }
    }

    public static SaveArray SaveVector3( Vector3 vector )
    {
        return new SaveArray() { vector.x, vector.y, vector.z };
    }

    public static Vector3 LoadVector3( SaveValue saveValue )
    {
        SaveArray array = saveValue as SaveArray;
        if(array == null)
        {
            // A value that is not an array loads as the origin; an array is expected to hold
            // exactly x, y and z.
            return Vector3.zero;
        }

        return new Vector3( (float) array[ 0 ], (float) array[ 1 ], (float) array[ 2 ] );
    }

    public static SaveString SaveEnum< T >( T enumValue )
    {
        return new SaveString( enumValue.ToString() );
    }

    /// <summary>
    /// Enums are stored by member name, and a value that is not a string falls back to default(T),
    /// the member whose value is 0.
    /// </summary>
    public static T LoadEnum< T >( SaveValue saveValue )
    {
        SaveString str = saveValue as SaveString;
        if(str == null)
        {
            return default( T );
        }

        return (T) Enum.Parse( typeof( T ), (string) str );
    }

    public static SaveNumber SaveDateTime( DateTime dateTime )
    {
        return new SaveNumber( dateTime.Ticks );
    }

    public static DateTime LoadDateTime( SaveValue saveValue )
    {
        // The tick count is restored with Utc kind, whatever kind the saved value had.
        return new DateTime( (long) saveValue, DateTimeKind.Utc );
    }

    public static SaveNumber SaveTimeSpan( TimeSpan timeSpan )
    {
        return new SaveNumber( timeSpan.Ticks );
    }

    public static TimeSpan LoadTimeSpan( SaveValue saveValue )
    {
        return new TimeSpan( (long) saveValue );
    }
    
    /// <summary>
    /// The appended separator stops a sibling that shares a prefix from matching: the path
    /// "/data/saves/x" does not start with "/data/save/". An empty folder means the current
    /// directory, and the ordinal comparison is case-sensitive.
    /// </summary>
    private static bool IsInsideFolder( string path, string folder )
    {
        string fullFolder = Path.GetFullPath( string.IsNullOrEmpty( folder ) ? "." : folder )
            .TrimEnd( Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar ) + Path.DirectorySeparatorChar;
        string fullPath = Path.GetFullPath( path );
        return fullPath.StartsWith( fullFolder, StringComparison.Ordinal );
    }

    public static SaveDocument PackSaveDocument( string[] files )
    {
        SaveDocument packDocument = new SaveDocument();

        for( int i = 0; i < files.Length; ++i )
        {
            string filename = Path.Combine( Application.persistentDataPath, files[ i ] );
            // Files that do not exist are skipped, but one that exists and fails to load makes the
            // whole pack return null.
            if( SaveDocument.ExistsSavefile( filename ) )
            {
                SaveDocument document = SaveDocument.Load( filename );
                if( document == null )
                {
                    return null;
                }

                // The key is the relative name given by the caller, which UnpackSaveDocument later
                // joins back onto persistentDataPath.
                packDocument.Root[ files[ i ] ] = document.Root;
            }
        }

        return packDocument;
    }

    public static bool UnpackSaveDocument( string filename )
    {
        SaveDocument packDocument = SaveDocument.Load( filename );
        if( packDocument == null )
        {
            return false;
        }

        foreach( KeyValuePair< string, SaveValue > pair in packDocument.Root )
        {
            SaveDocument document = new SaveDocument( pair.Value as SaveObject );

            string unpackFileName = Path.Combine( Application.persistentDataPath, pair.Key );
            // A key that resolves outside persistentDataPath, such as one starting with "..",
            // makes the unpack return false; files already written by earlier pairs stay on disk.
            if( !IsInsideFolder( unpackFileName, Application.persistentDataPath ) )
            {
                return false;
            }

            if( !document.Save( unpackFileName ) )
            {
                return false;
            }
        }

        return true;
    }
}
