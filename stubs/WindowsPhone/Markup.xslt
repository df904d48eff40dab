<?xml version="1.0"?>
<!-- Stand-in for the Windows Phone SDK's markup step: writes a view's partial class. -->
<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform"
                xmlns:x="http://schemas.microsoft.com/winfx/2006/xaml">
  <xsl:output method="text"/>
  <xsl:param name="Uri"/>

  <xsl:template match="/*">
    <xsl:text>// Generated from </xsl:text><xsl:value-of select="$Uri"/>
    <xsl:text>&#10;namespace </xsl:text><xsl:value-of select="substring-before(@x:Class, '.')"/>
    <xsl:text>&#10;{&#10;    public partial class </xsl:text><xsl:value-of select="substring-after(@x:Class, '.')"/>
    <xsl:text>&#10;    {&#10;</xsl:text>
    <xsl:for-each select="//*[@x:Name]">
      <xsl:text>        internal </xsl:text><xsl:call-template name="type"/>
      <xsl:value-of select="concat(' ', @x:Name, ';&#10;')"/>
    </xsl:for-each>
    <xsl:text>&#10;        public void InitializeComponent()&#10;        {&#10;</xsl:text>
    <xsl:text>            System.Windows.Application.LoadComponent(this, new System.Uri("</xsl:text>
    <xsl:value-of select="$Uri"/><xsl:text>", System.UriKind.Relative));&#10;</xsl:text>
    <xsl:for-each select="//*[@x:Name]">
      <xsl:value-of select="concat('            ', @x:Name, ' = (')"/>
      <xsl:call-template name="type"/><xsl:text>)FindName("</xsl:text>
      <xsl:value-of select="@x:Name"/><xsl:text>");&#10;</xsl:text>
    </xsl:for-each>
    <xsl:text>        }&#10;    }&#10;}&#10;</xsl:text>
  </xsl:template>

  <!-- The default namespace means System.Windows.Controls, clr-namespace:N means N. -->
  <xsl:template name="type">
    <xsl:variable name="clr" select="substring-after(namespace-uri(), 'clr-namespace:')"/>
    <xsl:choose>
      <xsl:when test="$clr"><xsl:value-of select="substring-before(concat($clr, ';'), ';')"/></xsl:when>
      <xsl:otherwise>System.Windows.Controls</xsl:otherwise>
    </xsl:choose>
    <xsl:text>.</xsl:text><xsl:value-of select="local-name()"/>
  </xsl:template>
</xsl:stylesheet>
