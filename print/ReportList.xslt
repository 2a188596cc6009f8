<?xml version="1.0" encoding="utf-8"?>
<!-- List reports are laid out as error reports are. -->
<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform">
  <xsl:import href="ReportError.xslt" />
</xsl:stylesheet>
