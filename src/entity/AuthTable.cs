/*
 * Keeps one process-wide table of the switches that have been logged into. AuthenticateCommand
 * adds the switch key (ip-mac) with the username, and callers query or drop entries by that key.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections;

namespace SIW.entity
{
    public class AuthTable
    {
        private static AuthTable _instance = new AuthTable();       

        private Hashtable _table = new Hashtable();

        private AuthTable()
        {
        }

        public static AuthTable getInstance()
        {
            return _instance;
        }

        public void add(object key, object value)
        {
            // Adding an existing key replaces its value, so a second login to the same switch
            // keeps only the latest username.
            if (_table.Contains(key))
            {
                _table[key] = value;
            }
            else
            {
                _table.Add(key, value);
            }
        }

        public void remove(object key)
        {
            _table.Remove(key);
        }

        public bool contains(object key)
        {
            return _table.Contains(key);
        }
    }
}
