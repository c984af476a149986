/*
 * Reads a list of Chapter objects from a fixed local file when the component starts, and logs the
 * Text of every conversation statement under each chapter's missions and conversations. A
 * BinaryFormatter does the reading through a binder that resolves each type name itself. Any type
 * outside the allowed set raises a SerializationException, which stops the whole read. Every
 * exception, including a missing file or a rejected type, is caught and only its message is
 * logged.
 */
using System;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Collections.Generic;
using UnityEngine;
using System.Collections;
using System.IO;
using pl.belrabex.vamptale.models;

public class DeserializationTest : MonoBehaviour
{
    public DeserializationTest()
    {
    }

    public void Start()
    {
        FileStream fileStream = null;
        try
        {
            fileStream = new FileStream("C:\\Users\\devuser\\Desktop\\converted.uvtddir ", FileMode.Open, FileAccess.Read);

            IList<Chapter> chapters;

            BinaryFormatter binaryFormatter = new BinaryFormatter();
            // The binder has to be set before Deserialize, because every type named in the stream
            // passes through BindToType.
            binaryFormatter.Binder = new ModelTypesBinder();

            // De-serialize the chapter list from the file and 
            // assign the reference to the local variable.
            chapters = (IList<Chapter>)binaryFormatter.Deserialize(fileStream);
            // The finally block closes the stream as well, which covers the cases where an
            // exception skips this line.
            fileStream.Close();
            
            foreach (var chapter in chapters)
            {
                foreach (var mission in chapter.Missions)
                {
                    foreach (var conversation in mission.Conversations)
                    {
                        foreach (var conversationStatement in conversation.ConversationStatements)
                        {
                            Debug.Log(conversationStatement.Text);
                        }
                    }
                }
            }
        }
        catch (Exception e)
        {
            Debug.Log(e.Message);
        }
        finally
        {
            if (fileStream != null) fileStream.Close();
        }
    }

    private sealed class ModelTypesBinder : SerializationBinder
    {
        /// <summary>
        /// Joins the two names into an assembly-qualified string, so "Ns.Chapter" and "Asm" become
        /// "Ns.Chapter, Asm". A name that doesn't resolve (null) and a type that isn't allowed both
        /// end in the exception.
        /// </summary>
        public override Type BindToType(string assemblyName, string typeName)
        {
            Type type = Type.GetType(typeName + ", " + assemblyName);
            if (type != null && IsAllowed(type))
                return type;
            throw new SerializationException("Type not allowed: " + typeName);
        }

        /// <summary>
        /// An array is judged by its element type, so Chapter[][] reduces to Chapter. Primitives,
        /// enums and the listed value types pass. Any other type must sit in the model namespace or
        /// one of the two collection namespaces, and each of its generic arguments is checked the
        /// same way. So List&lt;Chapter&gt; passes, but Dictionary&lt;string, object&gt; fails
        /// because object is in System.
        /// </summary>
        private static bool IsAllowed(Type type)
        {
            if (type.IsArray)
                return IsAllowed(type.GetElementType());
            if (type.IsPrimitive || type.IsEnum || type == typeof(string) || type == typeof(decimal)
                || type == typeof(DateTime) || type == typeof(TimeSpan) || type == typeof(Guid))
                return true;
            if (type.Namespace != typeof(Chapter).Namespace
                && type.Namespace != "System.Collections.Generic"
                && type.Namespace != "System.Collections.ObjectModel")
                return false;
            foreach (Type arg in type.GetGenericArguments())
            {
                if (!IsAllowed(arg))
                    return false;
            }
            return true;
        }
    }
}
