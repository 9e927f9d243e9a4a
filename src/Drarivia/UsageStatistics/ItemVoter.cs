/*
 * Tallies how often each name occurs, as a list of name and count pairs.
 */
using System.Collections.Generic;
using System.Linq;

namespace LORRIRIA.UsageStatistics
{
    public class ItemVoter : List<ItemVote>
    {
        public void AddOrUpdate(string item)
        {
            // Names match exactly and case-sensitively, and a new name starts at one.
            var vote = this.FirstOrDefault(a => a.Name == item);
            if (vote != null)
            {
                vote.Count++;
            }
            else
            {
                Add(new ItemVote() { Name = item, Count = 1 });
            }
        }
    }
}
