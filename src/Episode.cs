/*
 * Plain data holder naming an episode and listing its sequences in play order.
 */
using System.Collections.Generic;

public class Episode
{
    public string episodeName = string.Empty;
    public string expectedDuration = string.Empty;
    public List<Sequence> sequences = new List<Sequence>();
}
