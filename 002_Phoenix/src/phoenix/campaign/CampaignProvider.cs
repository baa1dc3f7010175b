/*
 * Keeps the player's campaign map as DataCompositions keyed by node name plus node index, filled
 * from the server's campaign status reply. Request registers session listeners and asks for
 * status. handleStatus then derives the tutorial and campaign flags, sorts the nodes by color,
 * builds one composition per key, and either initializes the map or overwrites entries in it. The
 * query methods read NodeData from those entries to find the first available node, the nodes of a
 * lane, and the lane the player is on. The user's lane choice is kept in
 * Prefs.Instance.SelectedCampaignNode. Initialized also reads true once the account says the
 * campaign is complete.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using phoenix.UI.utilities;
using phoenix.attributes;
using phoenix.campaign.command;
using phoenix.campaign.messages;
using phoenix.enums;
using phoenix.preferences;
using phoenix.data.basic;
using phoenix.match.commands;
using phoenix.data;
using solnerex.core;
using solnerex.core.commands;
using solnerex.core.data.@async;
using solnerex.core.data.providers;
using solnerex.core.data.composition;
using solnerex.core.data.composition.collection;
using solnerex.core.tact;
using UnityEngine;
using UnityEngine.UI;



namespace phoenix.campaign
{
  public class CampaignProvider : MapProvider<string, DataComposition>, IAsyncData
  {
    public bool InCampaign { get; private set; }
    public bool InTutorial { get; private set; }
    public bool FirstTutorialNodeIncomplete { get; private set; }
    public bool TutorialStarted { get; private set; }

    public static CampaignProvider Find()
    {
      return Finder.FindOrThrow<CampaignProvider>();
    }

    /// <summary>
    /// Does nothing once Initialized is true, and that includes an account whose CampaignComplete
    /// attribute is true, so a finished campaign sends no status request. Listeners are added
    /// before the write so the reply has a handler.
    /// </summary>
    public void Request()
    {
      if ( Initialized == false )
      {
        var session = Finder.FindOrThrow<solnerex.core.session.SessionProvider>();

        session.AddListener<CampaignStatus>( handleStatus );
        session.AddListener<CampaignError>( handleStatus );

        session.Write( Outgoing.CampaignGetStatus() );
      }
    }

    void OnDestroy()
    {
      solnerex.core.session.SessionProvider session;
      // Uses TryFind rather than FindOrThrow, so teardown does not throw when the session provider
      // is already gone.
      if ( Finder.TryFind( out session ) )
      {
        session.RemoveListener<CampaignStatus>( handleStatus );
        session.RemoveListener<CampaignError>( handleStatus );
      }
    }

    /// <summary>
    /// An error is only logged: no flag changes and Initialized stays as it was, so a later Request
    /// sends again if the map is still uninitialized.
    /// </summary>
    private void handleStatus( CampaignError msg )
    {
      Debug.LogError( "Campaign Error: " + msg.Message );
    }

    private void handleStatus( CampaignStatus msg )
    {
      var nodeLookup = new Dictionary<string, DataComposition>();

      // Any Complete node, tutorial or not, counts as the tutorial having started.
      TutorialStarted = msg.Nodes.Any( n => n.Status == OpponentStatus.Complete );

      InTutorial = msg.Nodes
        .Where( n => n.IsTutorial == true )
        .Any( n => n.Status != OpponentStatus.Complete );

      // False only when every node is Complete; with no nodes at all, Any also gives false.
      InCampaign = ( msg.Nodes.Any( n => n.Status != OpponentStatus.Complete ) );

      FirstTutorialNodeIncomplete = false;
      // Only evaluated when no node is Complete. Example: one Available node with the rest in some
      // other non-Complete status gives true, and no Available node gives false.
      if( TutorialStarted == false )
      {
        var playerDidNotCompleteTutorial = msg.Nodes.Any( n => n.Status != OpponentStatus.Complete );
        var playerHasNotStartedTutorial = msg.Nodes.Any( n => n.Status == OpponentStatus.Available );
        FirstTutorialNodeIncomplete = playerDidNotCompleteTutorial && playerHasNotStartedTutorial;
      }

      var sortedNodes = new List<CampaignNodeDisplayData>();

      sortedNodes.AddRange( msg.Nodes );

      // List.Sort is not stable, so nodes of the same color come out in no fixed order.
      sortedNodes.Sort( sortNodes );

      foreach ( var node in sortedNodes )
      {
        // Example: NodeName Fire and NodeIndex 3 give the key "Fire3", which is the key the map is
        // read and written by.
        string name_index = string.Format( "{0}{1}", node.NodeName, node.NodeIndex );

        if ( nodeLookup.ContainsKey( name_index ) == false )
        {
          var dc = createNode( node );
          nodeLookup.Add( name_index, dc );
        }
        else
        {
          // A repeated key adds no second entry; the earlier composition is refreshed in place
          // with this node's values, so the last node with that key wins.
          updateNode( nodeLookup[ name_index ], node );
        }
      }

      // The first reply goes through Initialize; later replies only add or overwrite entries.
      if ( Initialized )
      {
        updateWritable( nodeLookup );
      }
      else
      {
        Initialize( nodeLookup );
      }
    }

    /// <summary>
    /// Comparison for List.Sort that orders by the Colors value parsed from NodeName, so lane order
    /// follows the enum's numeric values rather than the server's order.
    /// </summary>
    private int sortNodes( CampaignNodeDisplayData nodeA, CampaignNodeDisplayData nodeB )
    {
      Colors colorOfA;
      EnumUtil.TryParse<Colors>( nodeA.NodeName, out colorOfA );

      Colors colorOfB;
      EnumUtil.TryParse<Colors>( nodeB.NodeName, out colorOfB );

      return colorOfA.CompareTo( colorOfB );
    }

    /// <summary>
    /// Replaces the value under each incoming key or adds it. Keys already in writableAll but
    /// absent from this status are left as they are.
    /// </summary>
    private void updateWritable( Dictionary<string, DataComposition> nodeLookup )
    {
      foreach ( var kvp in nodeLookup )
      {
        if ( writableAll.ContainsKey( kvp.Key ) == true )
        {
          writableAll[ kvp.Key ] = kvp.Value;
        }
        else
        {
          writableAll.Add( kvp.Key, kvp.Value );
        }
      }
    }

    /// <summary>
    /// NodeChapter is built from the node name, and NodeRewardQuantity is constructed with the
    /// nodeData built just above.
    /// </summary>
    private DataComposition createNode( CampaignNodeDisplayData node )
    {
      var nodeData = new NodeData( node.SolitaireID, node.NodeName, node.Status, node.Rewards, node.NodeIndex );

      var composition = new DataComposition(
        new BasicName( node.Name.DisplayText ),
        new LocalizedDescription( node.Description ),
        new NodeChapter( node.NodeName ),
        new BasicImage( node.Image ),
        nodeData,
        new NodeRewardQuantity( nodeData ) );

      return composition;
    }

    /// <summary>
    /// NodeChapter is not rewritten here. The key already fixes NodeName, so a matching node
    /// carries the same chapter value.
    /// </summary>
    private void updateNode( DataComposition nodeData, CampaignNodeDisplayData node )
    {
      nodeData.GetOne<BasicName>().SetName( node.Name.DisplayText );
      nodeData.GetOne<LocalizedDescription>().SetDescription( node.Description );
      nodeData.GetOne<BasicImage>().SetImage( node.Image );
      nodeData.GetOne<NodeData>().Set( node.SolitaireID, node.NodeName, node.Status, node.Rewards, node.NodeIndex );
    }

    public void StartFirstAvailableGame()
    {
      var node = GetFirstAvailableNode();

      if ( node != null )
      {
        startGameByNode( node );
      }
      else
      {
        Debug.LogWarning( "Tried to start First Available campaign game, was unable" );
      }
    }

    /// <summary>
    /// Starts the campaign game by SolitaireID, then plays the match, as one command chain; a null
    /// node does nothing.
    /// </summary>
    private void startGameByNode( NodeData data )
    {
      if ( data != null )
      {
        CommandUtil.Execute( new StartCampaignGame( data.SolitaireID, null )
          .Then( new PlayMatch() ) );
      }
    }

    /// <summary>
    /// Takes the first node with status Available in All's enumeration order, or null if there is
    /// none.
    /// </summary>
    public NodeData GetFirstAvailableNode()
    {
      return All.Select( x => x.Value.GetOne<NodeData>() ).FirstOrDefault( y => y.Status == OpponentStatus.Available );
    }

    public IEnumerable<NodeData> GetNodesOfColor( Colors color )
    {
      var nodesOfColor = All.Values.Where( x => x.GetOne<NodeData>().Lane == color );
      return nodesOfColor.Select( x => x.GetOne<NodeData>() );
    }

    /// <summary>
    /// All is true for an empty sequence, so a color with no nodes counts as completed.
    /// </summary>
    public bool AreAllNodesOfColorCompleted( Colors color )
    {
      var nodes = GetNodesOfColor( color );
      return nodes.All( node => node.Status == phoenix.enums.OpponentStatus.Complete );
    }

    /// <summary>
    /// Throws if no AccountProvider can be found. Reads false until the account is initialized,
    /// then true if the base flag is set or the account's CampaignComplete attribute is true; a
    /// null attribute value counts as not complete.
    /// </summary>
    public override bool Initialized
    {
      get
      {
        var account = Finder.FindOrThrow<solnerex.core.account.AccountProvider>();

        if ( account.Initialized )
        {
          var campaignCompletedAttr = account.Account.GetAttribute<bool?>( PhoenixAttributes.CampaignComplete );
          var completedCampaign = campaignCompletedAttr.Value.HasValue && campaignCompletedAttr.Value.Value;
          return base.Initialized || completedCampaign;
        }
        return false;
      }
      protected set
      {
        base.Initialized = value;
      }
    }

    public bool IsFirstAvailableGameLikeABoss()
    {
     var node = GetFirstAvailableNode();
     // True only when an available node exists and its LaneName is "Boss".
     return node != null && node.LaneName == "Boss";
    }

    /// <summary>
    /// Return the color of the current lane of the user based on serverside progress with respect to user settings.
    /// This should never be "boss" since client should only create color enums for status blocks.
    /// </summary>
    /// <returns>
    /// Returns the selected lane's color while it still has an available node, otherwise the first available node's color,
    /// or null when the next available node is the boss
    /// </returns>
    public Colors? CurrentLaneColor()
    {
      Colors? currentLaneColor = null;
      // The preference holds a Colors value cast to an integer, or -1 when no lane has been
      // chosen.
      var currentNodeIndex = (int)Prefs.Instance.SelectedCampaignNode.Get();

      //setting screen was not updated
      if( currentNodeIndex == -1 )
      {
        currentLaneColor = firstAvailable();
      }
      else
      {
        if( IsFirstAvailableGameLikeABoss() ) //if boss, reset to undecided
        {
          // This branch returns null; the reset makes later calls take the -1 path.
          Prefs.Instance.SelectedCampaignNode.Set( -1 );
        }
        else //otherwise, keep the user's choice while its lane still has an available node
        {
          currentLaneColor = (Colors)currentNodeIndex;
          var nodesOfSelectedColor = GetNodesOfColor( currentLaneColor.Value );
          // Only Available status keeps the chosen lane. If no node of that color is Available,
          // the first available lane is used instead.
          var isSelectedColorAvailableOrComplete = nodesOfSelectedColor.Any( node => node.Status == OpponentStatus.Available );

          if( isSelectedColorAvailableOrComplete == false )
          {
            currentLaneColor = firstAvailable();
          }            
        }
      }
      
      return currentLaneColor;
    }

    private Colors? firstAvailable()
    {
      Colors? resultValue = null;
      // Reads NodeData.Node and parses it as a Colors name. A boss node, or no available node,
      // gives null.
      var firstAvailableNode = All.Values.FirstOrDefault( x => x.GetOne<NodeData>().Status == OpponentStatus.Available );

      if ( firstAvailableNode != null && firstAvailableNode.GetOne<NodeData>().Node != "Boss" ) //do not return color if boss node
      {
        resultValue = EnumUtil.Parse<Colors>( firstAvailableNode.GetOne<NodeData>().Node );
      }

      return resultValue;
    }

    public bool HasBegunPostTutorialContent()
    {
      // A boss as the first available node counts as post-tutorial without any lane being checked.
      var resultValue = IsFirstAvailableGameLikeABoss(); //if boss alone or boss with lanes

      if( resultValue == false )
      {
        var colorToAnalyze = CurrentLaneColor();

        resultValue = colorToAnalyze.HasValue;

        if( resultValue == true )
        {
          // Example: a current lane of Shadow gives true, while Fire or no lane at all gives
          // false.
          switch( colorToAnalyze.Value )
          {
            case Colors.Time:
            case Colors.Justice:
            case Colors.Primal:
            case Colors.Shadow:
              resultValue = true;
              break;
            case Colors.Fire:
            default:
              resultValue = false;
              break;
          }
        }
      }

      return resultValue;
    }

    /// <summary>
    /// Counts the nodes whose Lane equals the color. EnterCampaignScene compares this count with a
    /// win's NodeIndex to tell whether a lane is finished.
    /// </summary>
    public int GetNumNodesForColor( Colors nodeColor )
    {
      return All.Count( kvp => kvp.Value.GetOne<NodeData>().Lane == nodeColor );
    }

    public override string ToString()
    {
      return string.Format( "[CampaignProvider: InCampaign={0}, InTutorial={1}, FirstTutorialNodeIncomplete={2}, TutorialStarted={3}, Initialized={4}]",
                           InCampaign, InTutorial, FirstTutorialNodeIncomplete, TutorialStarted, Initialized );
    }
  }
}
