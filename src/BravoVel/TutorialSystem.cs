using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

namespace BravoVel
{
    /// <summary>
    /// Instance is never set in this class. Modules are named by id ("3B"); a section is a titled
    /// group of modules ("Getting DNA") defined by the tutorial's data.
    /// </summary>
    public class TutorialSystem
    {
        public static TutorialSystem Instance;
        public int TutorialState;

        private static string activeModule = string.Empty;
        private static HashSet<string> completeModules = new HashSet<string>();
        private static List<ITutorial> interfaces = new List<ITutorial>();
        private static Dictionary<string, Dictionary<string, string>> localisedDictionaries = new Dictionary<string, Dictionary<string, string>>();

        /// <summary>
        /// Starts the module when the condition holds and no other module is active, unless force
        /// is set; a complete module is not started again.
        /// </summary>
        public static void CheckModule(Func<bool> condition, string moduleID, bool force = false)
        {
            if (IsModuleComplete(moduleID) || (!force && IsModuleActive(string.Empty)) || !condition())
            {
                return;
            }
            activeModule = moduleID;
            Tutorial.Module module = new Tutorial.Module { Name = moduleID };
            for (int i = 0; i < interfaces.Count; i++)
            {
                interfaces[i].OnTutorialBegin(module);
            }
        }

        /// <summary>
        /// An empty id asks whether any module is active.
        /// </summary>
        public static bool IsModuleActive(string moduleID)
        {
            if (string.IsNullOrEmpty(moduleID))
            {
                return !string.IsNullOrEmpty(activeModule);
            }
            return activeModule == moduleID;
        }

        public static bool IsModuleComplete(string moduleID)
        {
            return completeModules.Contains(moduleID);
        }

        /// <summary>
        /// No tutorial data, and so no section, is loaded here: no section is complete.
        /// </summary>
        public static bool IsModuleSectionComplete(string section)
        {
            return false;
        }

        public static void MarkModuleComplete(string moduleID)
        {
            completeModules.Add(moduleID);
            if (activeModule == moduleID)
            {
                activeModule = string.Empty;
            }
            Tutorial.Module module = new Tutorial.Module { Name = moduleID };
            for (int i = 0; i < interfaces.Count; i++)
            {
                interfaces[i].OnTutorialComplete(module);
            }
        }

        public static void RegisterInterface(ITutorial tutorialInterface)
        {
            if (!interfaces.Contains(tutorialInterface))
            {
                interfaces.Add(tutorialInterface);
            }
        }

        /// <summary>
        /// Values for the placeholders of the module's localised text, e.g. "disease".
        /// </summary>
        public static void SetLocalisedDictionary(string moduleID, Dictionary<string, string> dictionary)
        {
            localisedDictionaries[moduleID] = dictionary;
        }
    }

    namespace Tutorial
    {
        public class Module
        {
            public string Name;
        }
    }
}
