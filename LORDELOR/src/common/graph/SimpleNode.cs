/*
 * Node of a directed graph carrying data, with separate predecessor and follower lists. Links are
 * one-way: addFollower does not add the reverse predecessor link, so the caller must add both
 * sides.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace LORDELOR.common.graph
{
    public class SimpleNode<T> : Node
    {
        List<SimpleNode<T>> predecessors;
        public int PredecessorCount { get { return predecessors.Count; } }

        List<SimpleNode<T>> followers;
        public int FollowerCount { get { return followers.Count; } }

        public T data;


        public SimpleNode(T data)
        {
            this.data = data;
            this.predecessors = new List<SimpleNode<T>>();
            this.followers = new List<SimpleNode<T>>();
        }


        public void addPredecessor(SimpleNode<T> node)
        {
            this.predecessors.Add(node);
        }

        public void addFollower(SimpleNode<T> node)
        {
            this.followers.Add(node);
        }

        /// <summary>
        /// Returns a new list, so changes to it leave the node's own links untouched.
        /// </summary>
        public List<SimpleNode<T>> getPredecessors()
        {
            List<SimpleNode<T>> l = new List<SimpleNode<T>>();
            foreach (SimpleNode<T> n in this.predecessors)
                l.Add(n);
            return l;
        }

        public List<SimpleNode<T>> getFollowers()
        {
            List<SimpleNode<T>> l = new List<SimpleNode<T>>();
            foreach (SimpleNode<T> n in this.followers)
                l.Add(n);
            return l;
        }

        /// <summary>
        /// Returns null without predecessors; a node added twice is picked twice as often.
        /// </summary>
        public SimpleNode<T> getRandomPredecessor()
        {
            SimpleNode<T> ans = null;
            if(this.predecessors.Count > 0)
                ans = this.predecessors.ElementAt(UtilRandom.Generator.Next(this.predecessors.Count));
            return ans;
        }

        /// <summary>
        /// Unlike getRandomPredecessor, a node without followers returns itself, so a walk along
        /// followers stays put at a dead end instead of getting null.
        /// </summary>
        public SimpleNode<T> getRandomFollower()
        {
            SimpleNode<T> ans = null;
            if (this.followers.Count > 0)
                ans = this.followers.ElementAt(UtilRandom.Generator.Next(this.followers.Count));
            else
                ans = this;
            return ans;
        }
    }
}
