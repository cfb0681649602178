/*
 * Defines an attribute that can appear once on a class, field, property or method, carrying an
 * optional Alias, an Object name and an Autokill flag.
 */
using System;
using UnityEngine;

namespace Assets.Scripts {

    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Field | AttributeTargets.Property | AttributeTargets.Method, AllowMultiple = false)]
    public class SHConsoleCommand : Attribute {

        public SHConsoleCommand() {
        }

		public String Alias {
            get;
            set;
        }

        public String Object {
            get;
            set;
        }

        public Boolean Autokill {
            get;
            set;
        }
    }
}
