/*
 * Builds the example codeplug, prints the subtrees behind the Main, Channel and Contact pages,
 * then edits contact records and the direct call contact and prints them again. Show looks each
 * path up from the shared top node and hands it to Print. Print walks the subtree recursively.
 */
using System;
using System.Collections.Generic;
using Example;
using Motorola.CommonTool.DL.Interface;

// The host's part: shows the Main, Channel and Contact pages, then edits them as a user would.
Node top = Codeplug.Build();
Show("Main page: voice prompts, add / delete channel, radio information", "/root/Main");
Show("Main page: direct call contact", "/root/DY/Section2");
Show("Channel page: channel name, contact, voice prompts", "/root/DY/Channels");
Show("Contact page: valid PID range, private contacts, private groups, public groups, counts, add / delete enables", "/root/CT");

// The as casts give null if a path is not a record set, and the indexers below would then throw a
// NullReferenceException.
IRecSet privates = top.GetSet("/root/CT/PrivateContacts") as IRecSet;
IRecSet groups = top.GetSet("/root/CT/PrivateGroups") as IRecSet;
IRecSet publics = top.GetSet("/root/CT/PublicGroups") as IRecSet;
privates[0, "name"].CPValue = "Alicia";
groups[0, "hopset"].CPValue = 2;
groups[0, "id"].CPValue = 2;
publics[1, "name"].CPValue = "Fire";
publics[1, "hopset"].CPValue = 3;
publics[1, "id"].CPValue = 30;
top.GetField("/root/DY/Section2/directCallContact").CPValue = 3;
Console.WriteLine();
Console.WriteLine("After renaming private contact 0, moving private group 0 to hopset 2 and ID choice 2, renaming public group 1 with hopset 3 and ID 30, and choosing private contact 3 for the direct call:");
Show("Main page: direct call contact", "/root/DY/Section2");
Show("Contact page", "/root/CT");

void Show(string title, string path)
{
    Console.WriteLine();
    Console.WriteLine("== " + title);
    Print(top.GetSet(path) as Node, path);
}

// prints the fields of a node on one line, labelled by its path (records by their index), then its child nodes
static void Print(Node node, string path)
{
    List<string> values = new List<string>();
    foreach (Node child in node.Children)
    {
        if (child is Field field)
        {
            // Reading CPValue runs any getter bound to the field, so the printout shows derived
            // values as they are now.
            values.Add(field.Name + "=" + field.CPValue);
        }
    }
    if (values.Count > 0)
    {
        Console.WriteLine(path + ": " + string.Join("  ", values));
    }
    // This is a second pass so a node's own fields print before the lines of its children. Fields
    // are never descended into.
    foreach (Node child in node.Children)
    {
        if (!(child is Field))
        {
            Print(child, path + "/" + child.Name);
        }
    }
}
