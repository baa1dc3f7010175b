/*
 * Shows this separator object only for messages whose Last flag is true. It re-evaluates whenever
 * the cached flag differs from the model or nothing has been cached yet.
 */
using phoenix.UI;
using UnityEngine;
using UnityEngine.UI;
using phoenix.chat.data;
using phoenix.data.social;

namespace phoenix.projects.phoenix.data.social
{
    internal class CombinedChatRenderer : Subscriber<PhoenixChatMessage>
	{
        private bool? cachedLast = null;

	    protected override void start()
	    {
	        base.start();
            updateSeperator();
	    }

	    protected override void update() 
		{
	        base.update();

		    // cachedLast stays null until a model exists, so each update retries until
		    // updateSeperator can read Last.
		    if(cachedLast != this.Model.Last || cachedLast == null)
		    {
                updateSeperator();
		    }
        }

	    private void updateSeperator()
	    {
	        if (this.Model != null)
	        {
                this.gameObject.SetActive(this.Model.Last);
                cachedLast = this.Model.Last;
            }
	    }
	}
}
