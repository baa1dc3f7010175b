/*
 * Fades a heat glow on a hidden card in while the mouse is over it and out otherwise, by stepping
 * the alpha of two materials. Once the card is revealed the target is pinned at 0, so the glow
 * fades out and stays off.
 */
using UnityEngine;

using solnerex.core.input;
using phoenix.commerce.data;

public sealed class UnrevealedCardMouseover : VersionedSubscriber< RevealedComponent >
{
    [SerializeField] private float heatSpeed = 0.05f;
    [SerializeField] private float heatCardSpeed = 0.01f;

    [SerializeField] private SafeMaterial overHeatUp;
    [SerializeField] private MeshRenderer overHeatUpCard;

    private Material cachedCardMaterial;

    private Color heatColor;
    private Color heatCardColor;
    /// <summary>
    /// NaN means no target yet and skips fading; it becomes 0 or 1 on the first update of a hidden
    /// card, or 0 once a reveal is seen.
    /// </summary>
    private float moveTowards;

    private InputManager input;

    private void Awake()
    {
        this.moveTowards = float.NaN;
        this.heatColor = new Color( 1 , 1 , 1 , 0 );
        this.overHeatUp.Material.SetColor( "_TintColor" , this.heatColor );
        this.heatCardColor = new Color( 1 , 1 , 1 , 0 );
        // Renderer.materials returns per-renderer copies, which is why onDestroy destroys this
        // one.
        this.cachedCardMaterial = this.overHeatUpCard.materials[ 0 ];
        this.cachedCardMaterial.SetColor( "_Color" , this.heatCardColor );
    }

    protected override void start()
    {
        base.start();
        this.input = InputManager.Find();
    }

    protected override void dirtyUpdate()
    {
        if( this.Model.Revealed )
        {
            this.moveTowards = 0;
        }
    }

    protected override void update()
    {
        base.update();

        if( !this.model.Revealed )
        {
            if( this.input.IsMouseOver( this.transform ) )
            {
                this.moveTowards = 1;
            }
            else
            {
                this.moveTowards = 0;
            }
        }

        if( !float.IsNaN( this.moveTowards ) )
        {
            if( this.heatColor.a != this.moveTowards )
            {
                // Steps a fixed amount per update: from 0 to 1 takes 20 steps at 0.05 and 100
                // steps at 0.01.
                this.heatColor.a = Mathf.MoveTowards( this.heatColor.a , this.moveTowards , this.heatSpeed );
                this.overHeatUp.Material.SetColor( "_TintColor" , this.heatColor );
            }

            if( this.heatCardColor.a != this.moveTowards )
            {
                this.heatCardColor.a = Mathf.MoveTowards( this.heatCardColor.a , this.moveTowards , this.heatCardSpeed );
                this.cachedCardMaterial.SetColor( "_Color" , this.heatCardColor );
            }
        }
    }

    protected override void onDestroy()
    {
        base.onDestroy();
        Destroy( this.cachedCardMaterial );
    }
}
